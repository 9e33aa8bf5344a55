/*
 * Activates the transition panel and sets that panel's Transition component to the opening-to-menu
 * change. The panel is switched on before its state is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class Opening : MonoBehaviour {
    [SerializeField] private GameObject transitionPanel;

    public void ToTransitionMenu () {
        transitionPanel.SetActive(true);
        transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.OpeningToMenu;
    }
}
