/*
 * Toggles a zoomed view of a UI element on each click, and shows its name object only while the
 * element is zoomed.
 */
using UnityEngine;

public class ControllerIngrScript : MonoBehaviour {

    [SerializeField] private GameObject name;
    private Animator anim;

 	// Use this for initialization
 	void Start () {
        anim = GetComponent<Animator>();
	}

    public bool getAnimState() {
        return anim.GetBool("Zoom");
    }
	
    public void OnClick() {
        // Zooming out is always allowed, but zooming in only happens when the parent holder's
        // checkState returns true.
        if(anim.GetBool("Zoom") || GetComponentInParent<IngredientHolderScript>().checkState()) {
            GetComponent<RectTransform>().SetAsLastSibling();
            anim.SetBool("Zoom", !anim.GetBool("Zoom"));
            name.SetActive(anim.GetBool("Zoom"));
        }
    }
}
