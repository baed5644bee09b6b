/*
 * Stores the prefab keys CarBuilder looks up for a car's body, wheels, topper and hood.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Car", menuName = "Drifty/Car", order = 1)]
public class CarBlueprint : ScriptableObject
{
    public string Car;

    public string Material;

    public string Wheel;

    public string Topper;

    public string Hood;
}
