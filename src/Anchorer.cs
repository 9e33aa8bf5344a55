/*
 * Turns a UI element's pixel offsets into anchors. It finds where each corner sits inside the
 * parent rect and divides that by the parent's size. Those fractions become the new anchors and
 * the offsets become zero, so the element stays where it was but now stretches with its parent.
 * MagicScript calls it on each new bank letter after placing it.
 */
using UnityEngine;

public class Anchorer : MonoBehaviour
{
    [ContextMenu("SetAnchorAccordingToSize")]
    public void SetAnchorSameToSize()
    {
        RectTransform rect = GetComponent<RectTransform>();
        RectTransform parent = transform.parent.GetComponent<RectTransform>();

        Vector2 parentSize = new Vector2(parent.rect.width, parent.rect.height);

        // Corners are measured from the parent's lower-left corner. With a 400-wide parent,
        // anchorMin.x 0.5 and offsetMin.x -50 give 200 - 50 = 150, and 150 / 400 = 0.375 becomes
        // the new anchorMin.x.
        Vector2 calculatedPosMin = new Vector2(parentSize.x * rect.anchorMin.x, parentSize.y * rect.anchorMin.y);
        Vector2 calculatedPosMax = new Vector2(parentSize.x * rect.anchorMax.x, parentSize.y * rect.anchorMax.y);

        calculatedPosMin += rect.offsetMin;
        calculatedPosMax += rect.offsetMax;

        calculatedPosMin = new Vector2(calculatedPosMin.x / parent.rect.width, calculatedPosMin.y / parent.rect.height);
        calculatedPosMax = new Vector2(calculatedPosMax.x / parent.rect.width, calculatedPosMax.y / parent.rect.height);

        rect.anchorMin = calculatedPosMin;
        rect.anchorMax = calculatedPosMax;

        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
    }
}
