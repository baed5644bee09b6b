/*
 * Sets the Animator integer Position from the player car's signed drift angle on each physics
 * step.
 */
using UnityEngine;

public class AttributeSuitcases : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    private void FixedUpdate()
    {
        if (Singleton<GameManager>.Instance.Car.CarControl != null)
        {
            // Beyond 40 degrees either way the sign flips: a positive angle sets -1 and a negative
            // one sets 1, while anything within ±40 sets 0.
            if (Singleton<GameManager>.Instance.Car.CarControl.DriftAngleSigned > 40f)
            {
                _animator.SetInteger("Position", -1);
            }
            else if (Singleton<GameManager>.Instance.Car.CarControl.DriftAngleSigned < -40f)
            {
                _animator.SetInteger("Position", 1);
            }
            else
            {
                _animator.SetInteger("Position", 0);
            }
        }
    }
}
