/*
 * Integer codes for conference buffs, where zero means no buff.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ConferenceBuffEnum
{
    public const int NONE = 0;
    public const int MIDDLE = 1;
    public const int DEFENCE = 2;
    public const int ATTACK = 3;
}
