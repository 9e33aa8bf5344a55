/*
 * Completion screen: each enable triggers the logo's tween-in and makes the back button clickable
 * again, and ToTransitionMenu activates the transition panel in its complete-stage-to-menu mode.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameCompleteScript : MonoBehaviour
{

    [SerializeField]
    private GameObject transitionPanel;
    public Animator _logo;

    public Button backToMain;

    private void OnEnable()
    {
        _logo.SetTrigger("TweenInTrigger");
        backToMain.interactable = true;
    }

    public void ToTransitionMenu()
    {
        transitionPanel.SetActive(true);
        transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.CompleteStageToMenu;
    }
}
