/*
 * Destroys this object once it is more than 100 units from the car manager's car, checked every
 * frame.
 */
using UnityEngine;

public class RemoveInactiveEffect : MonoBehaviour
{

    private void Update()
    {
        if (Vector3.Distance(GameManager.Instance.Car.Car.transform.position,transform.position) >100)
        {
            Destroy(gameObject);
        }
    }
}
