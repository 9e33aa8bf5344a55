/*
 * Keeps one scene-wide instance that loads the saved level and coin count from PlayerPrefs at
 * start, giving a new player 10 coins.
 */
using Facebook.Unity;
using UnityEngine;

public class MainScript : MonoBehaviour
{
    private static MainScript instance;
    [HideInInspector]
    public LevelList list;
    [HideInInspector]
    public int level;
    [HideInInspector]
    public int coins;

    public static MainScript Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Set in Awake so other scripts can reach it through Instance from their Start.
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        list = LevelList.Instance;
        if (!PlayerPrefs.HasKey("CoinData"))
        {
            PlayerPrefs.SetInt("CoinData", 10);
        }
        // Reads 0 when no level has been saved yet.
        level = PlayerPrefs.GetInt("LevelData");
        coins = PlayerPrefs.GetInt("CoinData");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
