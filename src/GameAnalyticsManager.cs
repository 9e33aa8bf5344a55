using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// Analytics singleton. Instance is set in Start, so any caller that runs before this Start gets
/// null. A second manager, as from the scene loading again, destroys itself.
/// </summary>
public class GameAnalyticsManager : MonoBehaviour
{
    private static GameAnalyticsManager instance;

    public static GameAnalyticsManager Instance
    {
        get { return instance; }
    }

    void Start()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        // The SDK is initialized before the first event is sent.
        GameAnalytics.Initialize();
        DontDestroyOnLoad(gameObject);
        CreateNewSingleStringEvent("GameLaunched");
    }

    public void CreateNewEvent(string Event, float level)
    {
       GameAnalytics.NewDesignEvent(Event, level);
    }

    public void CreateNewSingleStringEvent(string Event)
    {
       GameAnalytics.NewDesignEvent(Event);
    }
}
