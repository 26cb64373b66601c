/*
 * Plain data records for the level and mechanism systems: a level's completion state with its star
 * count, a mechanism's type with a world position, and a mechanism's type with an upgrade byte.
 * Only MechanisCraft carries the serializable attribute.
 */
using System;
using Torvalio.RegistrGameObjects;
using UnityEngine;

public class LevelResultInfo
{
    public int countStars = 0;
    /// <summary>
    /// Defaults to Locked, so an instance made with the parameterless constructor counts as
    /// unreachable until something sets another state.
    /// </summary>
    public TypeCompleted typeCompleted=TypeCompleted.Locked;

    public LevelResultInfo()
    {
    }

    public LevelResultInfo(TypeCompleted newTypeCompleted, int _countStars)
    {
        typeCompleted = newTypeCompleted;
        countStars = _countStars;
    }
}

public class MechanismOfPlayerInfo
{
    public TypeBehaviourMechanism type;
    public Vector3 position;

    public MechanismOfPlayerInfo()
    { }
    
    public MechanismOfPlayerInfo (TypeBehaviourMechanism _type, Vector3 _position)
    {
        type = _type;
        position = _position;
    }
}

[System.Serializable]
public class MechanisCraft
{
    public TypeBehaviourMechanism type;
    public byte upgrade;

    public MechanisCraft()
    {}

    public MechanisCraft(TypeBehaviourMechanism _type)
    {
        type = _type;
        upgrade = 0;
    }

    public MechanisCraft(TypeBehaviourMechanism _type, byte _upgrade)
    {
        type = _type;
        upgrade = _upgrade;
    }
}
