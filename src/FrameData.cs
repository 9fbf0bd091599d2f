/*
 * Serializable snapshot of one replay frame: the ball, the keeper, and lists of teammates and
 * opponents, each as a ReplayObjectVO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FrameData
{
    public ReplayObjectVO ball;
    public ReplayObjectVO keeper;
    public List<ReplayObjectVO> friends = new List<ReplayObjectVO>(); //队友
    public List<ReplayObjectVO> enemeys = new List<ReplayObjectVO>(); //敌人
}
