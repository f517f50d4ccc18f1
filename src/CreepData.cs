/*
 * Asset with a creep type's stats: side, health, speed, score, aggro range, attack settings, its
 * upgrade, starting statuses, and the target type that reach filters test.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Creep Data", menuName = "ScriptableObjects/Creep", order = 1)]
public class CreepData : ScriptableObject
{
    public bool isDark;
    public int health = 10;
    public float speed = 1f;
    public int score = 1;
    public float agroRange = 4f;
    public AttackData attackData;
    public CreepData upgrade;

    public TargetType targetType = TargetType.Ground;

    public List<StatusLogic> initialStatuses = new();

    public enum TargetType
    {
        Base,
        Ground,
        Flying
    }
}
