/*
 * Serializable replay record: match setup (teams, kits, camera, mode, wind, time, ground, keeper
 * presence) plus per-frame snapshots and timed events.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Debug = UnityEngine.Debug;
#pragma warning disable 618

[Serializable]
public class ReplayData
{
    public int team1;
    public int team2;
    public int kit1 = 1;
    public int kit2 = 2;
    public bool haveKeepr = true;
    public CamType camType;
    public ForwardCamType forwardCamType;
    public GameMode mode;
    /// <summary>
    /// Per-frame snapshots in play order.
    /// </summary>
    public List<FrameData> frames = new List<FrameData>();

    public Vector3 windVel;
    public int time;
    public int goalMan = -1; //守门员是蓝队还是紫队， -1蓝队  0,1 紫队
    public int groundID = 1;

    public List<ReplayEventData> events = new List<ReplayEventData>();
}
