/*
 * Serializable inspector data for per-stage particle effects: the particle to use, miss-chance and
 * count triggers, a health fraction, an enable flag, a starting amount and a min/max position
 * pair. The component only holds the list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StagePaticleOption
{
    [Header ("PARTICLE")]
    public string particleName;
    public ParticleSystem particle;

    [Header("TRIGGERS")]
    [Range(0f,1f)]
    public float everyMissChance;
    public int noOfMissTo;

    [Range(0f,1f)]
    public float everyAfterChance;

    [Range(0f,1f)]
    public float healthPercent;

    [Space(20)]
    public bool enableParticle;
    public int startingAmount;
    public Vector3 minPosition, maxPosition;
}

public class StageDestructionConfig : MonoBehaviour {
    public List<StagePaticleOption> stageParticles;
}
