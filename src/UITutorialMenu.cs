/*
 * Runs the drift instruction screen: a driver-assist toggle whose icon colour follows the car's
 * current setting, and a continue button that records the instructions as seen and starts the
 * game. The icon's own colour is stored on Awake and used as the "on" colour, and grey means off
 * or no car.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialMenu : MonoBehaviour
{
    [SerializeField]
    private Image _driverAssist;
    private Color _driverColor;
    private Color _colorGrey = new Color(0.8f, 0.8f, 0.8f, 1f);

    private void Awake()
    {
        _driverColor = _driverAssist.color;
    }

    public void Continue()
    {
        Singleton<GameManager>.Instance.Stats.SetPlayerPref("DriftInstructionSeen", true);
        Singleton<GameManager>.Instance.UI.Transition("Game");
    }

    private void Update()
    {
        // Checked every frame, so the icon follows changes made anywhere, and shows grey whenever
        // there is no car.
        if(Singleton<GameManager>.Instance.Car != null && Singleton<GameManager>.Instance.Car.DriverAssist)
        {
            _driverAssist.color = _driverColor;
        }
        else
        {
            _driverAssist.color = _colorGrey;
        }
    }

    /// <summary>
    /// Does nothing without a car; otherwise it flips assist, saves the new value to the
    /// "DriverAssist" preference, and shows the matching on or off notification.
    /// </summary>
    public void ToggleDriverAssist()
    {
        if(Singleton<GameManager>.Instance.Car != null)
        {
            Singleton<GameManager>.Instance.Car.DriverAssist = !Singleton<GameManager>.Instance.Car.DriverAssist;
            Singleton<GameManager>.Instance.Stats.SetPlayerPref("DriverAssist", Singleton<GameManager>.Instance.Car.DriverAssist);

            if (Singleton<GameManager>.Instance.Car.DriverAssist)
            {
                Singleton<GameManager>.Instance.UI.ShowNotification(I2.Loc.ScriptLocalization.Game.Notification_Title_DriverAssistOn, I2.Loc.ScriptLocalization.Game.Notification_Msg_DriverAssistOn);
            }
            else
            {
                Singleton<GameManager>.Instance.UI.ShowNotification(I2.Loc.ScriptLocalization.Game.Notification_Title_DriverAssistOff, I2.Loc.ScriptLocalization.Game.Notification_Msg_DriverAssistOff);
            }
        }
    }
}
