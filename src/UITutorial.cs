using UnityEngine;

/// <summary>
/// Tutorial hint for the first level. It pops up after 2 seconds and eases the game to half speed.
/// After 3 seconds it hides and eases back to normal speed.
/// </summary>
public class UITutorial : MonoBehaviour
{
    private Animator _animator;

    private CanvasGroup _canvasGroup;

    /// <summary>
    /// Time.timeScale moves toward this value in 0.01 steps each fixed update. Going from 1.0 to
    /// 0.5 therefore takes 50 steps.
    /// </summary>
    private float _targetTimeScale = 1.0f;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();

        // The popup is scheduled only when the current level index is 0.
        if (GameManager.Instance.Level.CurrentLevel == 0)
        {
            Invoke("Popup", 2.0f);
        }
    }

    private void FixedUpdate()
    {
        if (Time.timeScale > _targetTimeScale)
        {
            Time.timeScale -= 0.01f;
        }

        if (Time.timeScale < _targetTimeScale)
        {
            Time.timeScale += 0.01f;
        }
    }

    public void Popup()
    {
        _canvasGroup.alpha = 1.0f;
        // Rebind resets the animator so the intro animation replays from its start each time.
        _animator.Rebind();
        _animator.Play("Animate In");
        _targetTimeScale = 0.5f;
        Invoke("HidePopup", 3.0f);
    }

    public void HidePopup()
    {
        // Hiding sets the alpha to 0 immediately, while the time scale eases back over later fixed
        // updates.
        _targetTimeScale = 1.0f;
        _canvasGroup.alpha = 0.0f;
    }
}
