/*
 * Deactivates the GameObject this component is attached to whenever Disable is called.
 */
using UnityEngine;

public class BankPuffScript : MonoBehaviour {
    public void Disable() {
        gameObject.SetActive(false);
    }
}
