/*
 * Test harness for ads. Key presses or inspector-configured IMGUI buttons ask UnityAdsManager to
 * show a normal or rewarded ad. Each step is appended to a debug string that is drawn as a
 * full-screen label. The buttons and the label are only drawn in test mode, but the keys work
 * either way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UnityAdsTest : MonoBehaviour {
    [SerializeField] private KeyCode showAdKeyCode, showRewardedAdKeyCode;
    [SerializeField] private Color guiColor;
    [SerializeField] private bool testMode;

    [SerializeField] private List<GUIButtons> guiButtons;

    [System.Serializable]
    private class GUIButtons {
        public string buttonLabel;
        public Rect buttonRect;
        public UnityEvent buttonEvent;
    }

    Rect debugRect;
    string debugString;

    void Start() {               
		// The label rect spans the screen size, which is read only once at Start.
		debugRect = new Rect(0, 0, Screen.width, Screen.height);
    }

    void OnGUI() {
        // With test mode off, Update still handles the ad keys and keeps appending to the debug
        // string.
        if (!testMode)
            return;
            
        for (int i = 0; i < guiButtons.Count; i++) {
            if (GUI.Button(guiButtons[i].buttonRect, guiButtons[i].buttonLabel)) {
                guiButtons[i].buttonEvent.Invoke();
            }
        }
        GUI.color = guiColor;
		GUI.Label(debugRect, debugString);
	}
        
    void AddString(string text) {
        // The string starts as null, which concatenation treats as empty, so the first entry also
        // begins with a newline. Nothing here ever clears it.
        debugString += "\n " + text;
    }
        

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(showAdKeyCode)) {
            AddString("SHOW AD KEY PRESSED");
            ShowAd();
        }        
        if (Input.GetKeyDown(showRewardedAdKeyCode)) {
            AddString("SHOW REWARDED AD KEY PRESSED");
            ShowRewardedAd();
        }            
    }

    public void ShowAd() {
        UnityAdsManager.Instance.ShowAd();
    }

    public void ShowRewardedAd() {
        // Only the success callback is supplied, and the other two arguments are null.
        UnityAdsManager.Instance.ShowRewardedAd(ShowSuccess, null, null);
    }

    private void ShowSuccess() {
        AddString("SHOW REWARDED SUCCESS");
    }
}
