/*
 * Main menu controller. On start it asks for an ad, and each fixed step it reads network time from
 * TimeGetScript to set the spin button's label, enabled state and notification badge. Button
 * handlers start screen changes by writing the target into the transition panel's Transition state
 * and then playing the menu's hide animations. Other handlers toggle the music and sound sources,
 * open the cookbook or leaderboard, and reset saved progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{
    [SerializeField] private GameObject transitionPanel;
    [SerializeField] private GameObject cookbookPanel;
    [SerializeField] private GameObject creditsPanel;
    [SerializeField] private GameObject spinPanel;
    [SerializeField] private GameObject spinNotif;
    [SerializeField] AudioSource BGMSource;
    [SerializeField] AudioSource SFXSource;
    [SerializeField] Toggle BGMSwitch;
    [SerializeField] Toggle SFXSwitch;

    public GameLogoTweenController gameLogoTweenController;

    public Animator menuButtonsAnimator;

    public Transition transition;

    public Text timer;

    private string netTime;
    private string timeDifference;
    private int hourDifference;
    private bool canSpin;

    void Start()
    {
        UnityAdsManager.Instance.ShowAd();
    }

    /// <summary>
    /// There are three cases. No network time shows a connection message and disables spinning. A
    /// stored last spin with hourDifference of 0 or more shows the countdown. A negative
    /// difference, or no stored spin at all, shows the spin as available.
    /// </summary>
    void FixedUpdate()
    {
        netTime = TimeGetScript.Instance.netTime;
        hourDifference = TimeGetScript.Instance.hourDifference;
        timeDifference = TimeGetScript.Instance.timeDifference;

        if (PlayerPrefs.HasKey("LastSpin") && netTime != null)
        {
            if (hourDifference >= 0)
            {
                timer.text = timeDifference;
                spinNotif.SetActive(false);

                // The spin button is turned off only when the AdsWatched count equals exactly 3.
                if (PlayerPrefs.GetInt("AdsWatched") == 3)
                {
                    // The Button sits two levels above the timer text, so this depends on that
                    // hierarchy.
                    timer.transform.parent.parent.GetComponent<Button>().enabled = false;
                }
                else
                {
                    timer.transform.parent.parent.GetComponent<Button>().enabled = true;
                }
            }
            else
            {
                // Reaching the available state clears the ad count, and this write repeats every
                // fixed step while the spin stays available.
                PlayerPrefs.SetInt("AdsWatched", 0);
                timer.text = "Spin Available";
                spinNotif.SetActive(true);
                timer.transform.parent.parent.GetComponent<Button>().enabled = true;
            }
        }
        else if (netTime == null)
        {
            timer.text = "Check your Internet Connection";
            spinNotif.SetActive(false);
            timer.transform.parent.parent.GetComponent<Button>().enabled = false;
        }
        else
        {
            spinNotif.SetActive(true);
            timer.text = "Spin Available";
            timer.transform.parent.parent.GetComponent<Button>().enabled = true;
        }
    }

    public void ToTransitionInGame()
    {
        if (InGameScript.Instance != null)
        {
            if (!InGameScript.Instance.newGame)
                InGameScript.Instance.newGame = true;
        }

        transitionPanel.SetActive(true);

        // A level index that has reached the level count means every level is done. With 20
        // levels, index 20 goes to the completion screen instead of the game.
        if (MainScript.Instance.level >= MainScript.Instance.list.levelList.Count)
        {
            transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.MenuToCompleteStage;

            TweenMenuItems();
        }
        else
        {
            transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.MenuToIngame;

            TweenMenuItems();
        }
    }

    /// <summary>
    /// Callers set the transition panel's state first; this only fires the menu animator trigger
    /// and the two logo tweens.
    /// </summary>
    void TweenMenuItems()
    {
        menuButtonsAnimator.SetTrigger("TransitionTrigger");
        gameLogoTweenController.HideTweenLogo();
        gameLogoTweenController.TransitionLogo();
    }

    public void SwitchBGM()
    {
        // A switched-on toggle mutes: isOn disables the music source, and off enables it.
        if (BGMSwitch.isOn)
        {
            BGMSource.enabled = false;
        }
        else
        {
            BGMSource.enabled = true;
        }
    }
    public void SwitchSFX()
    {

        if (SFXSwitch.isOn)
        {
            SFXSource.enabled = false;
        }
        else
        {
            SFXSource.enabled = true;
        }
    }

    public void LeaderboardOnClick()
    {
        LeaderboardManager.Instance.Show();
    }

    public void CookbookOnClick()
    {
        cookbookPanel.SetActive(true);

		GameAnalyticsManager.Instance.CreateNewSingleStringEvent("cookbookOpened");
    }

    public void ResetSaveFile()
    {
        MainScript.Instance.level = 0;
        MainScript.Instance.coins = 15;

        // DeleteAll also clears LastSpin and AdsWatched, so with network time present the spin
        // shows as available on the next fixed step.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("LevelData", 0);
        PlayerPrefs.SetInt("CoinData", 15);
        PlayerPrefs.Save();
    }

    public void CreditsOnClick()
    {
        transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.MenuToCredits;

        TweenMenuItems();
    }

    public void SpinOnClick()
    {
        transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.MenuToSpin;

        TweenMenuItems();
    }
}
