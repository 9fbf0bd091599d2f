/*
 * Formats a count of seconds as "HH:MM:SS", adding a "Nd " prefix once it reaches a day. Zero or
 * negative input returns "00:00" without hours.
 */
using UnityEngine;

class TimeUtil
{
    private const string s0 = "0";
    private const string sd = "d ";
    private const string sk = ":";

    public static string GetTimeString(long lValue)
    {
        if (lValue <= 0)
        {
            return "00:00";
        }
        string r = string.Empty;

        // Integer division: mins holds total minutes and secs the leftover seconds until mins is reduced
        // below.
        long mins = (long)Mathf.Floor(lValue / 60);
        long secs = lValue - mins * 60;

        long hh = (long)Mathf.Floor(mins / 60);
        long dd = (long)Mathf.Floor(hh / 24);
        hh = hh - dd * 24;
        // Removes the minutes already counted in whole hours and days. Example: 90061 gives mins
        // 1501 and secs 1, then hh 25 → dd 1 and hh 1, and mins 1, so the result is "1d 01:01:01".
        mins = mins - hh * 60 - dd * 24 * 60;

        if (dd > 0)
        {
            r += dd + sd;
        }

        if (hh < 10)
        {
            r += s0;
        }
        r += hh.ToString() + sk;

        if (mins < 10)
        {
            r += s0;
        }
        r += mins.ToString() + sk;
        if (secs < 10)
        {
            r += s0;
        }
        r += secs.ToString();
        return r;
    }
}
