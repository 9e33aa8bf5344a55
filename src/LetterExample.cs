using UnityEngine;

public class LetterExample : MonoBehaviour
{
    public string letter;
    public void OnLetterClick () {
        MainExample.Instance.MainOnLetterClick("A");
        MainExample.Instance.ExamplePa();
    }
}
