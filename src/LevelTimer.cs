/*
 * Adds frame time while running and shows the total on a text mesh as minutes, seconds and
 * milliseconds; Stop freezes the count.
 */
using System;

using UnityEngine;

public class LevelTimer : SingletonBehaviour<LevelTimer>
{
    [SerializeField]
    private TextMesh _timeDisplay;

    private float _time;
    private bool _isRunning = true;

    private void Update()
    {
        if (_isRunning)
        {
            _time += Time.deltaTime;
        }

        // The text is rewritten even after Stop, so the frozen time stays on display.
        _timeDisplay.text = GetTimeString(_time);
    }

    public void Stop()
    {
        _isRunning = false;
    }

    public static string GetTimeString(float time)
    {
        if (time <= 0f)
        {
            return "00:00:00";
        }

        // Adding the seconds to the zero date lets DateTime split them into parts; the hour is not
        // shown, so 75.5 s reads 01:15:500 and an hour wraps to 00.
        DateTime date = default(DateTime).AddSeconds(time);
        return (
            date.Minute.ToString("D2") + ":" +
            date.Second.ToString("D2") + ":" +
            date.Millisecond.ToString("D3"));
    }
}
