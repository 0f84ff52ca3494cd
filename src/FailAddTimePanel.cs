/*
 * Panel with no behaviour beyond EffectWidget's shared transitions.
 */
using UnityEngine;

public class FailAddTimePanel : EffectWidget
{
    protected override void SuperOnAwake()
    {
    }

    protected override void SuperOnStart()
    {
    }
}
