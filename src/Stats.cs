using UnityEngine;

/// <summary>
/// Component with empty lifecycle methods; attaching it has no effect.
/// </summary>
public class Stats : MonoBehaviour
{

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
