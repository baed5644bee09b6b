/*
 * Scrolls the tread material's main texture along V to animate moving tracks.
 */
using UnityEngine;

public class AttributeTankTreads : MonoBehaviour
{
    private float _offset;

    [SerializeField]
    private Renderer _renderer;

    private void Update()
    {
        // The offset falls by 3.5 per second without wrapping.
        _offset -= Time.deltaTime * 3.5f;
        _renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, _offset));
    }
}
