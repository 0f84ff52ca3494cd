/*
 * Spawns a shockWave prefab under parent, then reparents it to parent's parent so it no longer
 * follows parent.
 */
using UnityEngine;

public class ShockWaveSkill : SkillBase
{
    public static void GenerateNewWave(GameObject parent)
    {
        var wave = CandyUtils.InstantiatePrefab("Entities/Prefabs/object/tool/realObject/shockWave", parent);
        wave.transform.SetParent(parent.transform.parent);
    }
}
