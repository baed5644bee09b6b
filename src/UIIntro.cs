/*
 * Gates startup on analytics consent. A stored choice of 1 initializes GameAnalytics; any stored
 * choice leads straight to loading the game manager. Without a stored choice the consent popup
 * opens, and its buttons call SetAnalyticsConsent, which saves the answer and loads the game
 * manager.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class UIIntro : MonoBehaviour
{
    [SerializeField] private GameObject _consentPopup;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("CheckConsent", 0.1f);
    }

    void CheckConsent()
    {
        if (PlayerPrefs.HasKey("GPDR-Consent-Analytics") == true)
        {
            if (PlayerPrefs.GetInt("GPDR-Consent-Analytics", 0) == 1)
            {
                GameAnalytics.Initialize();
            }
            
            LoadGameManager();
        }
        else
        {
            _consentPopup.SetActive(true);
        }
    }
    
    public void SetAnalyticsConsent(int consent)
    {
        PlayerPrefs.SetInt("GPDR-Consent-Analytics", consent);
        
        // A consent given here is only saved; GameAnalytics is initialized on a later run, when
        // CheckConsent reads the stored value.
        LoadGameManager();
    }

    void LoadGameManager()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Intro");
        GameManager.Instance.Instantiate();
    }
}
