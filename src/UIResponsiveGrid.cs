/*
 * Resizes every child grid each frame so five square cells fill the canvas width, capped at 126
 * units, and widens the side padding when the cap applies. It also moves an optional container's
 * top edge so that it sits two and a half cell rows plus 32 units below the top of the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResponsiveGrid : MonoBehaviour
{
    private RectTransform _canvas;
    private GridLayoutGroup[] _grids;
    private int _maxCellsize = 126;

    [SerializeField]
    private RectTransform _container;

    private void Awake()
    {
        _grids = GetComponentsInChildren<GridLayoutGroup>();
        _canvas = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
    }

    void Update ()
    {
        // The cell size comes from the width left after 36 units of padding on each side and 64
        // more units, split into five columns.
        float cellSize = (_canvas.sizeDelta.x - 72f - 64f) / 5f;
        float padding = 36;

        // Example: a width of 800 gives (800 - 136) / 5 = 132.8, which is capped to 126, with
        // padding (800 - 64 - 630) / 2 = 53 on each side.
        if(cellSize > _maxCellsize)
        {
            cellSize = _maxCellsize;
            padding = (_canvas.sizeDelta.x - 64f - (cellSize * 5) ) / 2;
        }

        foreach (GridLayoutGroup grid in _grids)
        {
            grid.cellSize = new Vector2(cellSize, cellSize);
            // Padding is cast to whole units, and top and bottom padding are kept.
            grid.padding = new RectOffset((int)padding, (int)padding, grid.padding.top, grid.padding.bottom);
        }

        if(_container != null)
        {
            float maxY = _canvas.sizeDelta.y - (cellSize * 2.5f) - 32;
            _container.offsetMax = new Vector2(_container.offsetMax.x, -maxY);
        }
    }
}
