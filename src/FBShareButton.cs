/*
 * Click handler that starts a Facebook link share through FacebookManager's shared instance.
 */
using UnityEngine;

public class FBShareButton : MonoBehaviour
{
    public void ShareButtonOnClick()
    {
        FacebookManager.Instance.ShareLink();
    }
}
