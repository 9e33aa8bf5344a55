/*
 * Switches the game between screens by enabling and disabling groups of panels, picking the change
 * from the state field that TransitionTo reads. Every change to or from the menu goes through
 * MenuOnly. MenuOnly hides the loading object and lid particles at once but toggles the menu panel
 * and logo one second later. When the menu is being shown, it also fires the camera, environment
 * and lid triggers after one second. Returns to the menu from a game, stage completion, spin or
 * credits screen also play the animated logo after 1.5 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Transition : MonoBehaviour {
    /// <summary>
    /// Each value names a source screen and a target screen; TransitionTo has no default case, so a
    /// value without its own case does nothing.
    /// </summary>
    public enum ChangeOverTo {
        OpeningToMenu,
        MenuToIngame,
        InGameToMenu,
        InGameToStageClear,
        StageClearToInGame,
        StageClearToCompleteStage,
        CompleteStageToMenu,
        MenuToCompleteStage,
        MenuToSpin,
        SpinToMenu,
        MenuToCredits,
        CreditsToMenu
    }
    [SerializeField] private GameObject openingPanel;
    [SerializeField] private GameObject menuPanel;
    [SerializeField] private GameObject inGamePanel;
    [SerializeField] private GameObject stageClearPanel;
    [SerializeField] private GameObject completeStagePanel;
    [SerializeField] private GameObject spinPanel;
    [SerializeField] private GameObject creditsPanel;
    [SerializeField] private GameObject logo;
    [SerializeField] private GameObject shelf;
    [SerializeField] private GameObject stove;
    [SerializeField] private GameObject particleConfetti;
    [SerializeField] private GameObject[] ingredientNames;
    /// <summary>
    /// Set this before calling TransitionTo, which takes no argument and acts only on this value.
    /// </summary>
    public ChangeOverTo state;
    public Animator cameraAnimator;
    public Animator environementAnimator;
    public Animator lidAnimator;
    public GameObject gameLogo;
    public GameObject lidParticleLeft;
    public GameObject lidParticleRight;
    public GameObject loadingGameobject;

    public void TransitionTo(){
        switch (state) {
            case ChangeOverTo.OpeningToMenu:
                openingPanel.SetActive(false);
                MenuOnly(true);
                break;
            case ChangeOverTo.MenuToIngame:
                MenuOnly(false);
                InGameOnly(true);
                break;
            case ChangeOverTo.InGameToMenu:
                InGameOnly(false);
                MenuOnly(true);
                // The 1.5 second wait outlasts MenuOnly's one second delays, so the logo animation
                // and the re-enabled lid particles come just after the menu has appeared.
                StartCoroutine(ShowAnimatedLogoWithDelay(1.5f));
                break;
            case ChangeOverTo.InGameToStageClear:
                // Stage clear appears at once, since no menu change or delay is involved.
                InGameOnly(false);

                stageClearPanel.SetActive(true);
                break;
            case ChangeOverTo.StageClearToInGame:
                stageClearPanel.SetActive(false);
                InGameOnly(true);
                break;
            case ChangeOverTo.StageClearToCompleteStage:
                stageClearPanel.SetActive(false);
                CompleteStageOnly(true);
                break;
            case ChangeOverTo.CompleteStageToMenu:
                CompleteStageOnly(false);
                MenuOnly(true);
                StartCoroutine(ShowAnimatedLogoWithDelay(1.5f));
                break;
            case ChangeOverTo.MenuToCompleteStage:
                MenuOnly(false);
                CompleteStageOnly(true);
                break;
            case ChangeOverTo.MenuToSpin:
                MenuOnly(false);
                SpinOnly(true);
                break;
            case ChangeOverTo.SpinToMenu:
                MenuOnly(true);
                SpinOnly(false);
                StartCoroutine(ShowAnimatedLogoWithDelay(1.5f));
                break;
            case ChangeOverTo.MenuToCredits:
                MenuOnly(false);
                CreditsOnly(true);
                break;
            case ChangeOverTo.CreditsToMenu:
                MenuOnly(true);
                CreditsOnly(false);
                StartCoroutine(ShowAnimatedLogoWithDelay(1.5f));
                break;
        }
    }

    public void DisableTransition(){
        GetComponent<Animator>().SetTrigger("TransitionTrigger");
    }

    /// <summary>
    /// Ingredient name objects are switched along with the in-game panel; with an empty array only
    /// the panel is toggled.
    /// </summary>
    private void InGameOnly(bool state){
        for (var i = 0; i < ingredientNames.Length; i++)
        {
            ingredientNames[i].SetActive(state);
        }
        inGamePanel.SetActive(state);
    }

    /// <summary>
    /// If this component's GameObject is deactivated before the delay ends, Unity stops the
    /// coroutine and the menu and logo keep their previous state.
    /// </summary>
    private IEnumerator OpenMenuWithDelay(float delay, bool state){
        yield return new WaitForSeconds(delay);
        menuPanel.SetActive(state);
        logo.SetActive(state);
    }

    public void ShowAnimatedLogo(){
        logo.GetComponent<Animator>().SetTrigger("TransitionTrigger");
        gameLogo.SetActive(true);
        // Both lid particles are turned back on here.
        PutLidBackOn();
    }

    private IEnumerator ShowAnimatedLogoWithDelay(float delay){
        yield return new WaitForSeconds(delay);
        ShowAnimatedLogo();
    }

    /// <summary>
    /// Example: MenuOnly(true) at t=0 hides the loading object and lid particles immediately, then
    /// at t=1 shows the menu and logo and fires the three animator triggers; with false, the menu
    /// and logo are hidden at t=1 instead.
    /// </summary>
    private void MenuOnly(bool state){
        loadingGameobject.SetActive(false);
        StartCoroutine(OpenMenuWithDelay(1f, state));
        if(state == true){
            TweenAnimators();
        }
        lidParticleLeft.SetActive(false);
        lidParticleRight.SetActive(false);
    }

    public void TweenAnimators(){
        StartCoroutine(TweenAnimatorsWithDelay());
    }

    /// <summary>
    /// On a return to the menu this is the lid animator's second trigger, arriving at 1.5 seconds
    /// after the one TweenAnimatorsWithDelay sent at one second.
    /// </summary>
    public void PutLidBackOn(){
        lidParticleLeft.SetActive(true);
        lidParticleRight.SetActive(true);
        lidAnimator.SetTrigger("TransitionTrigger");
    }

    IEnumerator TweenAnimatorsWithDelay(){
        yield return new WaitForSeconds(1f);
        cameraAnimator.SetTrigger("TransitionTrigger");
        environementAnimator.SetTrigger("TransitionTrigger");
        lidAnimator.SetTrigger("TransitionTrigger");
    }

    /// <summary>
    /// Confetti particles are shown and hidden together with the completion panel.
    /// </summary>
    private void CompleteStageOnly(bool state){
        completeStagePanel.SetActive(state);
        particleConfetti.SetActive(state);
    }

    private void SpinOnly(bool state){
        spinPanel.SetActive(state);
    }

    private void CreditsOnly(bool state){
        creditsPanel.SetActive(state);
    }
}
