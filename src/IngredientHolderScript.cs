using UnityEngine;

public class IngredientHolderScript : MonoBehaviour
{
    //just to keep things clean. Keeps track of the ability to switch or not switch
    [SerializeField]
    private GameObject[] iHolder;

    /// <summary>
    /// Returns true only when no holder reports an active animation, and stops at the first one
    /// that does.
    /// </summary>
    public bool checkState()
    {
        bool zoomed = false;
        for (int i = 0; i < iHolder.Length; i++)
        {
            zoomed = iHolder[i].GetComponent<ControllerIngrScript>().getAnimState();
            if (zoomed)
                break;
        }
        return !zoomed;
    }
}
