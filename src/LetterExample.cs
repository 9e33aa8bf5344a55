/*
 * When OnLetterClick runs, it passes its string to the MainExample singleton and then calls
 * ExamplePa.
 */
using UnityEngine;

public class LetterExample : MonoBehaviour
{
    public string letter;
    public void OnLetterClick () {
        MainExample.Instance.MainOnLetterClick(letter);
        MainExample.Instance.ExamplePa();
    }
}
