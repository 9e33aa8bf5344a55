using UnityEngine;

public class SetSortingLayer : MonoBehaviour
{
    public string sortingLayerName;
    public int sortingOrder;

    // Start is called before the first frame update
    void Start()
    {
        // Applied once at Start; later changes to the fields are not picked up.
        GetComponent<Renderer>().sortingLayerName = sortingLayerName;
        GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
