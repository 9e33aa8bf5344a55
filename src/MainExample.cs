/*
 * A singleton-style component whose two public methods only write debug log messages, with Awake
 * publishing the instance for static access.
 */
using UnityEngine;

public class MainExample : MonoBehaviour
{
    private static MainExample instance;

    public static MainExample Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Each Awake overwrites this reference, so the instance that awakened last wins.
        instance = this;
    }

    public void MainOnLetterClick(string letter)
    {
        Debug.Log(letter + " PRESSED");
    }

    public void ExamplePa()
    {
        Debug.Log("EXAMPLE PA");
    }
}
