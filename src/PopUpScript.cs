/*
 * Turns off the GameObject carrying this component when Disable is called.
 */
using UnityEngine;

public class PopUpScript : MonoBehaviour {

    public void Disable() {
        gameObject.SetActive(false);
    }
}
