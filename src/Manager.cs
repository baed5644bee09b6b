/*
 * Base for managers; its constructor registers each new instance with GameManager's callback
 * arrays.
 */
using UnityEngine;

public class Manager
{
    public Manager()
    {
        GameManager.Instance.Subscribe(this);
    }
}
