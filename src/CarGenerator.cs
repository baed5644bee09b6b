/*
 * Spawns a display car when the scene starts, using a blueprint saved as JSON under the
 * PlayerPrefs key Car if one exists, otherwise the Blueprint assigned in the inspector.
 */
using UnityEngine;

public class CarGenerator : MonoBehaviour
{
    public CarBlueprint Blueprint;

    private void Start()
    {
        GameObject car;
        if (PlayerPrefs.HasKey("Car"))
        {
            CarBlueprint carBlueprint = ScriptableObject.CreateInstance<CarBlueprint>();
            // Fields missing from the saved JSON keep the fresh instance's defaults.
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("Car"), carBlueprint);
            car = CarBuilder.Build(carBlueprint);
        }
        else
        {
            car = CarBuilder.Build(Blueprint);
        }
        // Built without driving components, then turned 180 degrees and placed one unit back.
        car.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        car.transform.localPosition = new Vector3(0f, 0f, -1f);
    }
}
