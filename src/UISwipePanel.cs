using UnityEngine;

/// <summary>
/// Tabbed pages side by side under a content transform, one child per tab; the content slides to
/// the current tab. A horizontal swipe goes to the next or previous tab.
/// </summary>
public class UISwipePanel : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;
    [SerializeField]
    private float _tabWidth = 1080f;

    private int _tab;

    private Vector2 _touchStart;

    private void Update()
    {
        if (Singleton<TouchManager>.Instance.TouchPhase == TouchPhase.Began)
        {
            _touchStart = Singleton<TouchManager>.Instance.TouchPosition;
        }
        // A touch that ends a tenth of the screen's width or more to the left of where it began
        // shows the next tab; to the right, the previous one.
        if (Singleton<TouchManager>.Instance.TouchPhase == TouchPhase.Ended)
        {
            float swipe = Singleton<TouchManager>.Instance.TouchPosition.x - _touchStart.x;
            if (Mathf.Abs(swipe) >= Screen.width * 0.1f)
            {
                SetTab(swipe < 0f ? _tab + 1 : _tab - 1);
                Singleton<GameManager>.Instance.Audio.PlaySound(Enums.Sound.Swipe);
            }
        }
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
