/*
 * Spawns creeps from a prefab at random points in a box area, on a timer scaled by SpawnLevel. A
 * static map finds the spawner for a prefab: Awake registers only the first spawner per prefab,
 * and OnDestroy unregisters only if this spawner still holds the entry.
 */
using System; 
using System.Collections.Generic;

using UnityEngine;
using Random = UnityEngine.Random;

public class CreepSpawner : MonoBehaviour
{
    public static Dictionary<Creep, CreepSpawner> spawners = new();

    public int initialSpawnLevel;

    public BoxCollider2D spawnArea;
    public Creep creepPrefab;
    public Transform creepsParent;

    public float spawnInterval = 1f;
    public int amount = 1;

    public float SpawnLevel { get; set; }
    public int CreepLevel { get; set; } = 1;

    private float spawnTimer;

    private void Awake()
    {
        if (!spawners.ContainsKey(creepPrefab))
        {
            spawners.Add(creepPrefab, this);
        }

        SpawnLevel = initialSpawnLevel;
    }

    private void Update()
    {
        // SpawnLevel scales elapsed time, so level 0 never spawns, and interval 1 at level 2
        // spawns every 0.5 s; the reset to 0 drops any overshoot.
        spawnTimer += Time.deltaTime * SpawnLevel;
        if (spawnTimer >= spawnInterval)
        {
            spawnTimer = 0f;

            SpawnAtDefaultArea();
        }
    }

    private void SpawnAtDefaultArea()
    {
        var bounds = spawnArea.bounds;
        var pos = bounds.min + new Vector3(Random.value * bounds.size.x, Random.value * bounds.size.y, Random.value * bounds.size.z);

        Spawn(pos, amount);
    }

    public Creep[] Spawn(Vector3 position, int count = 1)
    {
        // Groups are scattered within 0.1 units so they don't stack; a single creep lands exactly
        // on the point.
        var radius = count > 1 ? .1f : 0f;
        var creeps = new Creep[count];

        for (var i = 0; i < count; i++)
        {
            creeps[i] = Instantiate(creepPrefab, position + (Vector3)Random.insideUnitCircle * radius, Quaternion.identity, creepsParent);
            creeps[i].Level = CreepLevel;
        }

        return creeps;
    }

    private void OnDestroy()
    {
        if (spawners.TryGetValue(creepPrefab, out var spawner) && spawner == this)
        {
            spawners.Remove(creepPrefab);
        }
    }
}
