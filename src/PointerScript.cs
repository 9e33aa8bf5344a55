/*
 * Records winnings from the name of each 2D trigger collider it enters, parsed as an integer; a
 * non-numeric name throws FormatException.
 */
using UnityEngine;

public class PointerScript : MonoBehaviour
{
    private static PointerScript instance;
    public int winnings;

    public static PointerScript Instance
    {
        get
        {
            return instance;
        }
    }

    void Start() { instance = this; }

    private void OnTriggerEnter2D(Collider2D other)
    {
        print(other);
        winnings = int.Parse(other.name);
    }
}
