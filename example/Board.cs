using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// The board, built the way the engine loads a scene: each object inactive, its components added and
/// their fields set, then activated. Prefabs stay inactive. Art and sound are blank placeholders.
/// </summary>
public static class Board
{
    /// <summary>
    /// Loads the board and returns its hero.
    /// </summary>
    public static Hero Load()
    {
        var armor = new ArmorStatusLogic();
        var strength = new StrengthStatusLogic { antiStatus = armor };
        var healOnKill = new HealOnKillStatusLogic();
        var revival = new RevivalStatusLogic { endsOnTrigger = true };

        MakeCamera();
        Inactive("Borderline", Vector3.zero).AddComponent<BorderlineController>().gameObject.SetActive(true);
        Inactive("Cheat Tool", Vector3.zero).AddComponent<CheatTool>().gameObject.SetActive(true);

        foreach (var isDark in new[] { false, true })
        {
            var castleData = Data(isDark, 100, 0, 5, new AttackData { damage = 1 });
            castleData.targetType = CreepData.TargetType.Base;
            MakeCreep<Creep, MeleeAttackBehaviour>("Castle", castleData, new Vector3(isDark ? 15 : -15, 0)).gameObject.SetActive(true);
        }

        var meleeData = Data(false, 10, 1.5f, 2, new AttackData { damage = 2, range = .3f, statusToApply = new List<StatusLogic> { strength } });
        meleeData.initialStatuses = new List<StatusLogic> { armor, revival };
        MakeSpawner(MakeCreep<Creep, MeleeAttackBehaviour>("Melee", meleeData, Vector3.zero), new Vector3(-13, 0), 2, 2);

        var hunterData = Data(true, 8, 1.2f, 3, new AttackData { damage = 2, range = 3, cooldown = 1.5f, reach = AttackData.Reach.All, statusToApply = new List<StatusLogic> { armor } });
        hunterData.initialStatuses = new List<StatusLogic> { strength, healOnKill };
        var hunterPrefab = MakeHunter(hunterData, Vector3.zero);
        hunterPrefab.GetComponent<ProjectileAttackBehaviour>().damageArea = .7f;
        MakeSpawner(hunterPrefab, new Vector3(13, 0), 1.5f, 1);

        var heroData = Data(false, 1, 3, 0, new AttackData { damage = 3, statusToApply = new List<StatusLogic> { armor } });
        heroData.initialStatuses = new List<StatusLogic> { strength };
        return MakeHero(heroData, new Vector3(-2, -2));
    }

    public static void MakeCamera()
    {
        var cameraObject = Inactive("Main Camera", Vector3.zero);
        cameraObject.AddComponent<Camera>().orthographic = true;
        cameraObject.SetActive(true);
    }

    /// <summary>
    /// An active hero with its input, its view (an Animator and the light and dark sprites) and a melee
    /// attack; a main camera must be loaded first.
    /// </summary>
    public static Hero MakeHero(CreepData moveAndAttackData, Vector3 position)
    {
        var heroObject = Inactive("Hero", position);
        var hero = heroObject.AddComponent<Hero>();
        heroObject.AddComponent<MeleeAttackBehaviour>();
        var view = heroObject.AddComponent<TemporaryHeroView>();
        Engine.SetField(view, "animator", heroObject.AddComponent<Animator>());
        Engine.SetField(view, "spriteRendererLight", heroObject.AddComponent<SpriteRenderer>());
        Engine.SetField(view, "spriteRendererDark", heroObject.AddComponent<SpriteRenderer>());
        Engine.SetField(hero, "view", view);
        Engine.SetField(hero, "input", heroObject.AddComponent<HeroInput>());
        Engine.SetField(hero, "moveAndAttackData", moveAndAttackData);
        heroObject.SetActive(true);
        return hero;
    }

    /// <summary>
    /// An inactive ranged HunterCreep, shooting from a child at projectiles that have an arc, a view
    /// child and a blank hit effect.
    /// </summary>
    public static HunterCreep MakeHunter(CreepData data, Vector3 position)
    {
        var hunter = MakeCreep<HunterCreep, ProjectileAttackBehaviour>("Hunter", data, position);
        var shooter = hunter.GetComponent<ProjectileAttackBehaviour>();
        shooter.spawnPoint = Child("Muzzle", hunter.gameObject, new Vector3(0, .4f)).transform;
        var projectile = Inactive("Projectile", Vector3.zero);
        shooter.projectilePrefab = projectile.AddComponent<Projectile>();
        Engine.SetField(shooter.projectilePrefab, "view", Child("View", projectile, Vector3.zero).transform);
        Engine.SetField(shooter.projectilePrefab, "hitEffect", Inactive("Hit", Vector3.zero));
        Engine.SetField(shooter.projectilePrefab, "arc", 1f);
        return hunter;
    }

    /// <summary>
    /// Creep data with an upgrade for level 2 and above: twice the health and the score.
    /// </summary>
    public static CreepData Data(bool isDark, int health, float speed, int score, AttackData attack)
    {
        var upgrade = new CreepData { isDark = isDark, health = health * 2, speed = speed, score = score * 2, attackData = attack };
        return new CreepData { isDark = isDark, health = health, speed = speed, score = score, attackData = attack, upgrade = upgrade };
    }

    /// <summary>
    /// An inactive creep with what every creep has: collider, mover, animator, attack, a Head, and a
    /// sound child with its AudioSource and blank clips.
    /// </summary>
    public static T MakeCreep<T, TAttack>(string name, CreepData data, Vector3 position) where T : Creep, new() where TAttack : AttackBehaviour, new()
    {
        var creepObject = Inactive(name, position);
        creepObject.AddComponent<CircleCollider2D>().radius = .3f;
        creepObject.AddComponent<StraightLineAI>();
        creepObject.AddComponent<TAttack>();
        var creep = creepObject.AddComponent<T>();
        Engine.SetField(creep, "data", data);
        Engine.SetField(creep, "animator", creepObject.AddComponent<Animator>());
        Engine.SetField(creep, "head", Child("Head", creepObject, new Vector3(0, .3f)).transform);
        var sound = Child("Sound", creepObject, Vector3.zero);
        var sfx = sound.AddComponent<CreepSfx>();
        Engine.SetField(sfx, "audioSource", sound.AddComponent<AudioSource>());
        Engine.SetField(sfx, "attackClip", new AudioClip());
        Engine.SetField(sfx, "deathClip", new AudioClip());
        return creep;
    }

    public static CreepSpawner MakeSpawner(Creep prefab, Vector3 position, float interval, int amount)
    {
        var spawnerObject = Inactive(prefab.gameObject.name + " Spawner", position);
        var spawner = spawnerObject.AddComponent<CreepSpawner>();
        spawner.spawnArea = spawnerObject.AddComponent<BoxCollider2D>();
        spawner.spawnArea.size = new Vector2(2, 6);
        spawner.creepPrefab = prefab;
        spawner.spawnInterval = interval;
        spawner.amount = amount;
        spawner.initialSpawnLevel = 1;
        spawnerObject.SetActive(true);
        return spawner;
    }

    private static GameObject Inactive(string name, Vector3 position)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        gameObject.transform.position = position;
        return gameObject;
    }

    private static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = localPosition;
        return child;
    }
}
