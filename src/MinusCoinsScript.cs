/*
 * Deactivates its own GameObject whenever Disable is called on this component.
 */
using UnityEngine;

public class MinusCoinsScript : MonoBehaviour {

    public void Disable() {
        gameObject.SetActive(false);
    }
}
