using UnityEngine;

/// <summary>
/// Tabbed pages side by side under a content transform, one child per tab; the content slides to
/// the current tab.
/// </summary>
public class UISwipePanel : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;
    [SerializeField]
    private float _tabWidth = 1080f;

    private int _tab;

    private void Update()
    {
        Vector2 position = _content.anchoredPosition;
        _content.anchoredPosition = new Vector2(Mathf.Lerp(position.x, -_tab * _tabWidth, 10f * Time.deltaTime), position.y);
    }

    public void SetTabInstant(int tab)
    {
        SetTab(tab);
        _content.anchoredPosition = new Vector2(-_tab * _tabWidth, _content.anchoredPosition.y);
    }

    public void ShowNextTab(float delay)
    {
        Invoke("TabNext", delay);
    }

    /// <summary>
    /// Stays on the last tab.
    /// </summary>
    public void TabNext()
    {
        SetTab(_tab + 1);
    }

    private void SetTab(int tab)
    {
        _tab = Mathf.Clamp(tab, 0, Mathf.Max(0, _content.childCount - 1));
    }
}
