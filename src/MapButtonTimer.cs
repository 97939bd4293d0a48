/*
 * Counts down a wait on a map button and unlocks the button when the wait ends. The end time is
 * saved in PlayerPrefs under a key built from this object's name, so the countdown survives
 * restarts. StartButtonTimer begins a countdown, Awake resumes a saved one, RewardTime cuts thirty
 * minutes, and the CTimer coroutine refreshes the text each second until TimerFinished clears the
 * key and asks MapManager to unlock the button at this object's sibling index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MapButtonTimer : MonoBehaviour
{
    //Time settings
    public int hoursToWait;
    public int minutesToWait;
    public int secondsToWait;
    public Text timerText;

    //Time calculation
    DateTime currentTime;
    DateTime endTime;
    TimeSpan timerTick = new TimeSpan(0, 0, 1);
    TimeSpan rewardTick = new TimeSpan(0, 30, 0);
    TimeSpan timeToWait;
    TimeSpan timeDifference;

    //Prefs variables
    string prefsTempTime;
    string tempTimeDifString;

    //Notification timer
    int notifTimer;

    WaitForSeconds waitForSec = new WaitForSeconds(1);

    MapManager mapManager;

    private void Awake()
    {
        Debug.Log("Timer Awake");
        mapManager = GameObject.Find("MapManager").GetComponent<MapManager>();

        timeToWait = new TimeSpan(hoursToWait, minutesToWait, secondsToWait);
        // Total wait in seconds; for example 1 h 30 min 0 s gives 5400.
        notifTimer = secondsToWait + (60 * minutesToWait) + (3600 * hoursToWait);

        if (PlayerPrefs.HasKey("MapButtonTimer" + this.name))
        {
            Debug.Log("resume timer");
            prefsTempTime = PlayerPrefs.GetString("MapButtonTimer" + this.name);//Loaded end time
            DateTime.TryParse(prefsTempTime, out endTime);
            Debug.Log("Timer loaded: " + endTime + " as: " + prefsTempTime);

            currentTime = DateTime.Now;
            timeDifference = endTime.Subtract(currentTime);
            Debug.Log("Time difference: " + timeDifference);

            // An end time that passed while the game was closed unlocks the button at once.
            if (timeDifference < TimeSpan.Zero)
            {
                TimerFinished();
                return;
            }

            StartCoroutine("CTimer");
        }
    }

    public void StartButtonTimer()
    {
        Debug.Log("Timer Start");  
        // A saved end time means a countdown already exists, so calling again never extends or
        // restarts it.
        if (PlayerPrefs.HasKey("MapButtonTimer" + this.name))
        {
            return;
        }

        currentTime = DateTime.Now;
        endTime = currentTime + timeToWait;
        PlayerPrefs.SetString("MapButtonTimer" + this.name, endTime.ToString());
        PlayerPrefs.Save();

        timeDifference = endTime.Subtract(currentTime);

        StartCoroutine("CTimer");
    }

    IEnumerator CTimer()
    {
        Debug.Log("CTimer started");

        while (timeDifference > timerTick)
        {
            // The clock is advanced by one tick per loop rather than read again, so the display
            // counts down in one-second steps from the start time.
            currentTime = currentTime.Add(timerTick);
            timeDifference = endTime.Subtract(currentTime);

            tempTimeDifString = timeDifference.ToString();
            // Keeps the hh:mm:ss part; for example 00:29:59.5000000 becomes 00:29:59.
            if(tempTimeDifString.Length > 8) {
                tempTimeDifString = tempTimeDifString.Remove(8); //Removes milliseconds
            }

            timerText.text = tempTimeDifString;

            yield return waitForSec;
        }

        TimerFinished();
    }

    public void RewardTime() {
        Debug.Log("Time rewarded");
        // If thirty minutes would pass the end time, the button unlocks now. For example, 20
        // minutes left finishes at once, while 50 minutes left becomes 20.
        if (endTime.Subtract(currentTime.Add(rewardTick)) < TimeSpan.Zero) {
            TimerFinished();
            return;
        }

        // The running coroutine reads endTime on every tick, so the display jumps by the reward.
        endTime = endTime.Subtract(rewardTick);        
        PlayerPrefs.SetString("MapButtonTimer" + this.name, endTime.ToString());
        PlayerPrefs.Save();
    }

    void TimerFinished()
    {
        Debug.Log("CTimer finished");
        // Stopping by name matches the string-started coroutine; Unity's string form of
        // StopCoroutine only finds coroutines started that way.
        StopCoroutine("CTimer");

        if (PlayerPrefs.HasKey("MapButtonTimer" + this.name))
        {
            PlayerPrefs.DeleteKey("MapButtonTimer" + this.name);
            PlayerPrefs.Save();
        }

        mapManager.UnlockButtonfromTimer(this.transform.GetSiblingIndex());
    }
}
