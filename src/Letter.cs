/*
 * Stores one character and a space flag as inspector-editable component data.
 */
using UnityEngine;
using UnityEngine.UI;

public class Letter : MonoBehaviour
{
    public char let;
    public bool space;
}
