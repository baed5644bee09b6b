using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the host's part of the Intro scene (its UIIntro and the consent popup), answers the
/// popup as a player would on a first run, and runs the engine's frames until the Menu scene is up.
/// </summary>
public static class Program
{
    private const string IntroScene = "{\"name\": \"Intro\", \"components\": [{\"type\": \"UIIntro\", \"_consentPopup\": \"Consent Popup\"}], \"children\": [{\"name\": \"Consent Popup\", \"active\": false}]}";

    public static void Main()
    {
        Engine.Scene("Intro", () => Engine.Build(IntroScene));
        SceneManager.LoadScene("Intro");
        bool answered = false;
        for (int frame = 0; frame < 600 && SceneManager.GetActiveScene().name != "Menu"; frame++)
        {
            Engine.Frame();
            if (!answered && GameObject.Find("Consent Popup") != null)
            {
                Debug.Log("The consent popup is up: the player accepts analytics.");
                Object.FindObjectOfType<UIIntro>().SetAnalyticsConsent(1);
                answered = true;
            }
        }
        Engine.Run(1f);
        Debug.Log("Scene: " + SceneManager.GetActiveScene().name + ", quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
    }
}
