/*
 * Panel adding nothing to EffectWidget's inherited setup and transitions.
 */
using UnityEngine;

public class FailRebornPanel : EffectWidget
{
    protected override void SuperOnAwake()
    {
    }

    protected override void SuperOnStart()
    {
    }
}
