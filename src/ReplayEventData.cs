/*
 * Serializable replay event: a type code, the frame it fires on, and an optional sound with its
 * volume.
 */
using System;

[Serializable]
public class ReplayEventData
{
    public int frame; //the frame the event occur
    public string sound;
    public float soundVol = 1; //音量

    public int type;

    /// <summary>
    /// sound defaults to null and soundVol to 1.
    /// </summary>
    public ReplayEventData(int type, int frame, string sound = null, float soundVol = 1)
    {
        this.frame = frame;
        this.type = type;
        this.sound = sound;
        this.soundVol = soundVol;
    }

    /// <summary>
    /// Leaves field defaults in place, so soundVol stays 1.
    /// </summary>
    public ReplayEventData()
    {
    }
}
