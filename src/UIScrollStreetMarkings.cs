/*
 * Scrolls road markings forward by 0.1 on z each physics step and moves them back 19.2 when they
 * reach it, making an endless loop.
 */
using UnityEngine;

public class UIScrollStreetMarkings : MonoBehaviour
{
    void FixedUpdate()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.1f);

        // The reset subtracts 19.2 rather than setting zero, so any overshoot carries over and the
        // loop does not jump.
        if(transform.position.z >= 19.2f)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 19.2f);
        }
    }
}
