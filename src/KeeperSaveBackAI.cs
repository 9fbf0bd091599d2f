/*
 * Backward jump using the saveBack clip. aniName must be set before base.Start reads it.
 */
using UnityEngine;

class KeeperSaveBackAI : KeeperJumpBackAI
{
    protected override void Start()
    {


        aniName = "saveBack";
        base.Start();
    }
}
