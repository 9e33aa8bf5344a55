/*
 * Builds an hours:minutes string from the gap between a saved LastSpin time and the current time,
 * taken from the Date header of a web response. FixedUpdate starts a new fetch on every physics
 * step. Once netTime and LastSpin both exist, it subtracts the two times and folds negative
 * minutes into hours counted down from 24. Start sets the singleton.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.Networking;

public class TimeGetScript : MonoBehaviour
{
    public static TimeGetScript Instance { get { return instance; } }

    private static TimeGetScript instance;

    public string netTime;
    public string lastSavedTime;

    public int minuteDifference;
    public int hourDifference;

    public string timeDifference;

    private void Start()
    {
        instance = this;
    }

    public IEnumerator GetInternetTime()
    {
        UnityWebRequest request = UnityWebRequest.Get("http://www.microsoft.com");
        yield return request.Send();
        netTime = request.GetResponseHeader("date");
        // A missing header leaves lastSavedTime at its previous value.
        if (netTime != null)
            lastSavedTime = netTime;
        request.Dispose();

    }

    private void FixedUpdate()
    {
        StartCoroutine(GetInternetTime());

        if (PlayerPrefs.HasKey("LastSpin") && netTime != null)
        {
            minuteDifference = (int)(DateTime.Parse(PlayerPrefs.GetString("LastSpin")) - DateTime.Parse(netTime)).TotalMinutes;

            hourDifference = 24;

            // For a gap of -90 minutes, two passes give 30 minutes and 22 hours, shown as 22:30.
            if (minuteDifference < 0)
            {
                do
                {
                    minuteDifference += 60;
                    hourDifference--;
                } while (minuteDifference < 0);
            }

            // Minutes below ten get a leading zero, so 5 minutes displays as 23:05.
            if(minuteDifference < 10)
            timeDifference = string.Format("{0}:0{1}", hourDifference.ToString(), minuteDifference.ToString());
            else
                timeDifference = string.Format("{0}:{1}", hourDifference.ToString(), minuteDifference.ToString());
        }
    }

}
