/*
 * Runs the game headless in xUnit tests and checks its rules: spawning, marching, melee and
 * projectile hits, damage triggers, status stacking and dispel, levels, the hero's side changes,
 * the front line, the time-scale cheat and the creep registry. Each test builds its board with
 * Board helpers, then advances the game with Engine.Step, directly or through Run, and asserts on
 * health, positions and animator bools. Engine, Input, Time, CreepManager.Instance and
 * BorderlineController.edge are static and shared by every test, so the assembly attribute runs
 * the tests one at a time, and the constructor resets that state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test. The static
    /// front line is zeroed here because it would otherwise carry over from the previous test.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        BorderlineController.edge = 0;
    }

    /// <summary>
    /// Treats a second as 60 steps, rounded: 1.9 gives 114 steps and .2 gives 12.
    /// </summary>
    private static void Run(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds * 60); i++)
            Engine.Step();
    }

    /// <summary>
    /// By default the placed creep stands still (speed 0) and deals 0 damage, so only the values a
    /// test passes change the board. y, health and the target type can be overridden by name.
    /// </summary>
    private static Creep Place(bool isDark, float x, float y = 0, int health = 10, float speed = 0, AttackData attack = null, CreepData.TargetType type = CreepData.TargetType.Ground)
    {
        var data = Board.Data(isDark, health, speed, 1, attack ?? new AttackData { damage = 0 });
        data.targetType = type;
        var creep = Board.MakeCreep<Creep, MeleeAttackBehaviour>("Creep", data, new Vector3(x, y));
        creep.gameObject.SetActive(true);
        return creep;
    }

    [Fact]
    public void SpawnerSpawnsItsAmountEachIntervalInItsAreaAtItsCreepLevel()
    {
        // The spawner is at (-13, 0) with arguments 2 and 3. The asserts below show nothing by 1.9
        // s, then three creeps at 2.1 s, each within about 1 unit of x = -13 and 3 units of y = 0.
        var spawner = Board.MakeSpawner(Board.MakeCreep<Creep, MeleeAttackBehaviour>("Melee", Board.Data(false, 10, 0, 1, new AttackData()), Vector3.zero), new Vector3(-13, 0), 2, 3);
        spawner.CreepLevel = 2;
        Run(1.9f);
        Assert.Empty(CreepManager.Instance.GetCreeps());
        Run(.2f);
        var creeps = CreepManager.Instance.GetCreeps().ToList();
        Assert.Equal(3, creeps.Count);
        // The template has 10 health, and creep level 2 gives 20.
        Assert.All(creeps, c => Assert.True(Math.Abs(c.Position2D.x + 13) <= 1.1f && Math.Abs(c.Position2D.y) <= 3.1f && c.Health == 20));

        // SpawnLevel 0 stops new spawns: the count stays at 3 over the next 5 s, past two more
        // intervals.
        spawner.SpawnLevel = 0;
        Run(5);
        Assert.Equal(3, CreepManager.Instance.GetCreeps().Count());
    }

    [Fact]
    public void CreepsMarchStopInRangeHitOnTheirCooldownAndTheLoserGoesTwoSecondsAfterDying()
    {
        var attack = new AttackData { damage = 3, range = .5f, cooldown = .3f };
        var light = UnityEngine.Object.Instantiate(Board.MakeCreep<Creep, MeleeAttackBehaviour>("Light", Board.Data(false, 10, 2, 1, attack), Vector3.zero), new Vector3(-5, 0), Quaternion.identity);
        // Dark has 7 health against 3 damage a hit (7, 4, 1, then -2), so it dies before light's
        // 10 health runs out.
        var dark = UnityEngine.Object.Instantiate(Board.MakeCreep<Creep, MeleeAttackBehaviour>("Dark", Board.Data(true, 7, 2, 1, attack), Vector3.zero), new Vector3(5, 0), Quaternion.identity);
        Run(1);
        Assert.True(light.Position2D.x > -4 && dark.Position2D.x < 4 && light.GetComponent<Animator>().GetBool("Run"));

        while (light.Health == 10)
            Engine.Step();
        var firstHit = Time.time;
        // With range .5 the two stop close enough that their gap is at most 1.1.
        Assert.InRange(dark.Position2D.x - light.Position2D.x, 0, 1.1f);
        while (light.Health == 7)
            Engine.Step();
        // The cooldown is .3 s, and the window up to .35 allows for the second hit landing a step
        // or so later.
        Assert.InRange(Time.time - firstHit, .3f, .35f);
        Assert.False(light.GetComponent<Animator>().GetBool("Run"));
        Assert.True(light.GetComponent<Animator>().GetBool("Attack"));
        Assert.NotNull(light.GetComponentInChildren<AudioSource>().lastPlayed);
        var deaths = 0;
        dark.Death += () => deaths++;
        while (dark.IsAlive)
            Engine.Step();
        // The dead creep still exists 1.95 s after dying and is gone by 2.05 s, which brackets the
        // two-second removal. Death has fired once.
        Run(1.95f);
        Assert.True(dark);
        Run(.1f);
        Assert.False(dark);
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void CreepWalksToTheFarBoardEndThenToTheEnemyCastle()
    {
        var creep = Place(false, 10, 3, speed: 2);
        Place(true, 20, -10);
        // After 1.4 s at speed 2 the creep is still in its lane at y = 3, and by 3.4 s it has
        // turned and reached (15, 0).
        Run(1.4f);
        Assert.Equal(3, creep.Position2D.y, 3);
        Run(2);
        Assert.True(Vector2.Distance(creep.Position2D, new Vector2(15, 0)) < .01f);
    }

    [Fact]
    public void HunterTargetsTheWeakestEnemyInRangeBeforeTheNearest()
    {
        // Both light creeps are inside the hunter's range of 3. The weak one is farther, and its
        // health going from 3 to 2 while near keeps 10 shows the hunter chose by health, not
        // distance.
        var near = Place(false, 1);
        var weak = Place(false, 2.5f, health: 3);
        var hunter = Board.MakeCreep<HunterCreep, MeleeAttackBehaviour>("Hunter", Board.Data(true, 10, 0, 1, new AttackData { range = 3, reach = AttackData.Reach.All }), Vector3.zero);
        hunter.gameObject.SetActive(true);
        Run(1.1f);
        Assert.Equal(10, near.Health);
        Assert.Equal(2, weak.Health);
    }

    [Fact]
    public void MeleeDamageLandsAtOnceAndNotAgainBeforeTheCooldown()
    {
        var attacker = Place(false, 0, attack: new AttackData { damage = 2, range = .5f });
        var target = Place(true, .8f);
        // The hit lands on the same step the Attack bool turns on. After .9 s no second hit has
        // come, and by 1.05 s it has, so the default cooldown lies between those times.
        while (!attacker.GetComponent<Animator>().GetBool("Attack"))
            Engine.Step();
        Assert.Equal(8, target.Health);
        Run(.9f);
        Assert.Equal(8, target.Health);
        Run(.15f);
        Assert.Equal(6, target.Health);
    }

    [Fact]
    public void ProjectileHurtsOnArrivalSplashingAlliesUnlessToldNotToAndFollowsItsTarget()
    {
        (int target, int ally) Shoot(bool affectAllies, bool followTarget, float targetSpeed)
        {
            // Each call resets the engine so the four shots don't share a board.
            Engine.Reset();
            var target = Place(false, 4, speed: targetSpeed);
            // A moving target walks away from the flying hunter, which it cannot reach, toward the ally.
            var ally = targetSpeed > 0 ? Place(true, 12) : Place(true, 4, .4f);
            var data = Board.Data(true, 10, 0, 1, new AttackData { damage = 2, range = 6 });
            // The hunter is marked Flying, so the target cannot reach it and only the hunter
            // attacks.
            data.targetType = CreepData.TargetType.Flying;
            var hunter = Board.MakeHunter(data, Vector3.zero);
            var shooter = hunter.GetComponent<ProjectileAttackBehaviour>();
            shooter.damageArea = .1f;
            shooter.affectAllies = affectAllies;
            shooter.followTarget = followTarget;
            hunter.gameObject.SetActive(true);
            while (!hunter.GetComponent<Animator>().GetBool("Attack"))
                Engine.Step();
            // The projectile is still in flight when the Attack bool turns on, so no damage has
            // landed yet.
            Assert.Equal(10, target.Health);
            Run(.9f);
            return (target.Health, ally.Health);
        }

        // The cases, in order: splash hits both; without affectAllies only the target; a target
        // moving at speed 2 escapes a shot that does not follow it; with followTarget the shot
        // catches it.
        Assert.Equal((8, 8), Shoot(true, false, 0));
        Assert.Equal((8, 10), Shoot(false, false, 0));
        Assert.Equal((10, 10), Shoot(false, false, 2));
        Assert.Equal((8, 10), Shoot(false, true, 2));
    }

    [Fact]
    public void DamageRunsTriggersInOrderThenKillsOrAppliesStatuses()
    {
        var armor = new ArmorStatusLogic();
        var attacker = Place(false, -10);
        var target = Place(true, 10);
        Enchancer.AddStatus(new Status(new StrengthStatusLogic(), 2), attacker);
        Enchancer.AddStatus(new Status(new HealOnKillStatusLogic(), 3), attacker);
        Enchancer.AddStatus(new Status(armor, 2), target);
        Enchancer.AddStatus(new Status(new RevivalStatusLogic { endsOnTrigger = true }, 2), target);
        var statuses = new List<StatusLogic> { armor };

        // Traced from the asserts: this 1 damage leaves the target at 9, and its armour drops from
        // 2 to 1.
        Damager.Apply(new Damage(1, attacker, statuses), target);
        Assert.Equal(9, target.Health);
        Assert.Equal(1, target.statusList.Find(s => s.logic == armor).value);

        var deaths = 0;
        target.Death += () => deaths++;
        // This hit lowers the attacker to 6, so the heal-on-kill shows later as a rise to 9.
        Damager.Apply(new Damage(4), attacker);
        // The 20 would kill, but the revival status triggers and ends, leaving the target at 2
        // with no kill counted, so the attacker stays at 6.
        Damager.Apply(new Damage(20, attacker, statuses), target);
        Assert.Equal(2, target.Health);
        Assert.Equal(6, attacker.Health);
        // This second 20 kills: heal-on-kill adds 3 to the attacker (6 to 9), all the target's
        // statuses go, Death fires once, Dead is set and the creep leaves the registry.
        Damager.Apply(new Damage(20, attacker, statuses), target);
        Assert.Equal(9, attacker.Health);
        Assert.Empty(target.statusList);
        Assert.Equal(1, deaths);
        Assert.True(target.GetComponent<Animator>().GetBool("Dead"));
        Assert.DoesNotContain(target, CreepManager.Instance.GetCreeps());
    }

    /// <summary>
    /// Counts how often its status is cleared, so a test can see when ClearEffect runs.
    /// </summary>
    private class CountingLogic : StatusLogic
    {
        public int cleared;

        public override void ClearEffect(Status status) => cleared++;
    }

    [Fact]
    public void StatusesStackCancelTheirAntiStatusAndDispelByKind()
    {
        var unit = Place(false, 0);
        var armor = new ArmorStatusLogic();
        var strength = new CountingLogic { antiStatus = armor, isHarmful = true };
        // Equal statuses stack, so 2 and 3 make 5. Armour, as strength's antiStatus, then
        // subtracts: 5 - 2 leaves 3 strength, a further 3 cancels it exactly and clears it once,
        // and later 4 armour against 1 strength leaves 3 armour.
        Enchancer.Apply(new Status(strength, 2), unit, null);
        Enchancer.Apply(new Status(strength, 3), unit, null);
        Assert.Equal(5, Assert.Single(unit.statusList).value);
        Enchancer.Apply(new Status(armor, 2), unit, null);
        Assert.Equal(3, Assert.Single(unit.statusList).value);
        Enchancer.Apply(new Status(armor, 3), unit, null);
        Assert.Empty(unit.statusList);
        Assert.Equal(1, strength.cleared);
        Enchancer.Apply(new Status(strength, 1), unit, null);
        Enchancer.Apply(new Status(armor, 4), unit, null);
        Assert.Equal(3, Assert.Single(unit.statusList, s => s.logic == armor).value);

        var persistent = new CountingLogic { isPersistent = true };
        Enchancer.AddStatus(new Status(persistent), unit);
        Enchancer.AddStatus(new Status(strength), unit);
        // Traced lists: Blesses removes the non-harmful armour but keeps harmful strength and the
        // persistent status. Curses removes strength but keeps armour. All removes both. Only
        // Clear removes the persistent one too, and calls its ClearEffect.
        Enchancer.Dispel(unit, Enchancer.DispelType.Blesses);
        Assert.Equal(new StatusLogic[] { persistent, strength }, unit.statusList.Select(s => s.logic));
        Enchancer.AddStatus(new Status(armor), unit);
        Enchancer.Dispel(unit, Enchancer.DispelType.Curses);
        Assert.Equal(new StatusLogic[] { persistent, armor }, unit.statusList.Select(s => s.logic));
        Enchancer.AddStatus(new Status(strength), unit);
        Enchancer.Dispel(unit, Enchancer.DispelType.All);
        Assert.Equal(persistent, Assert.Single(unit.statusList).logic);
        Enchancer.Clear(unit);
        Assert.Empty(unit.statusList);
        Assert.Equal(1, persistent.cleared);
    }

    [Fact]
    public void LevelFollowsTheUpgradeLinksAndRestoresHealthAndHealIsCapped()
    {
        var data = Board.Data(false, 10, 0, 1, new AttackData());
        // The chain is base (10 health), then data.upgrade, then the 40-health upgrade. Level 3
        // follows both links, and level 4 finds no further link and stays at 40.
        data.upgrade.upgrade = new CreepData { health = 40, attackData = new AttackData() };
        var creep = Board.MakeCreep<Creep, MeleeAttackBehaviour>("Creep", data, Vector3.zero);
        creep.gameObject.SetActive(true);
        creep.Level = 3;
        Assert.Equal(40, creep.Health);
        creep.Level = 4;
        Assert.Equal(40, creep.Health);
        creep.Level = 2;
        Damager.Apply(new Damage(5), creep);
        // Setting the same level again still restores full health: 15 goes back to 20.
        creep.Level = 2;
        Assert.Equal(20, creep.Health);
        Damager.Apply(new Damage(5), creep);
        // Healing caps at full health: 15 + 3 = 18, then 18 + 3 stops at 20.
        creep.Heal(3);
        Assert.Equal(18, creep.Health);
        creep.Heal(3);
        Assert.Equal(20, creep.Health);
    }

    [Fact]
    public void HeroWalksToTheClickAndChangesSideAcrossTheFrontLineAfterItsNeutralPeriod()
    {
        Board.MakeCamera();
        var hero = Board.MakeHero(Board.Data(false, 1, 3, 0, new AttackData { damage = 3 }), new Vector3(-2, -2));
        var view = hero.GetComponent<Animator>();
        var sprite = hero.GetComponent<SpriteRenderer>();
        var enemy = Place(false, 3.5f);
        // The hero starts neutral and takes its side about a second later.
        Engine.Step();
        Assert.True(view.GetBool("isNeutral"));
        Run(1.1f);
        Assert.True(!view.GetBool("isNeutral") && !view.GetBool("isDark") && sprite.flipX);

        // With the default orthographicSize 5 a pixel is 10/900 = 1/90 units, so 270 pixels right
        // of the 800 centre is 3 units right of the camera.
        Input.PressMouseButton(1, new Vector3(800 + 3 * 90, 450));
        var maxX = 0f;
        for (var i = 0; i < 120; i++)
        {
            Engine.Step();
            maxX = Math.Max(maxX, hero.Position2D.x);
            // The hero stays light until it is clearly past the zero front line.
            if (hero.Position2D.x < 1)
                Assert.False(hero.IsDark);
        }
        // After crossing, the hero is dark but shown as neutral, so the enemy at 3.5 is not yet
        // hurt. Half a second later it shows dark, faces the other way and hits for 3 (10 to 7).
        Assert.True(hero.IsDark && view.GetBool("isNeutral") && !view.GetBool("isDark"));
        Assert.True(maxX <= 3 && Vector2.Distance(hero.Position2D, new Vector2(3, 0)) <= .1f);
        Assert.Equal(10, enemy.Health);
        Run(.5f);
        Assert.True(view.GetBool("isDark") && !view.GetBool("isNeutral") && !sprite.flipX);
        Assert.Equal(7, enemy.Health);

        // Stopping half a unit back over the line keeps the hero dark, while going one and a half
        // units back makes it light again.
        Input.PressMouseButton(1, new Vector3(800 - .5f * 90, 450));
        Run(2);
        Assert.True(hero.IsDark);
        Input.PressMouseButton(1, new Vector3(800 - 1.5f * 90, 450));
        Run(1);
        Assert.False(hero.IsDark);
    }

    [Fact]
    public void FrontLineEasesToTheMidpointOfTheFrontsOrToZeroWithNoCreeps()
    {
        new GameObject("Borderline").AddComponent<BorderlineController>();
        // With no creeps the edge eases from 5 toward 0: it is partway after .5 s and within .1 of
        // 0 by 3.5 s.
        BorderlineController.edge = 5;
        Run(.5f);
        Assert.InRange(BorderlineController.edge, 1, 4);
        Run(3);
        Assert.InRange(BorderlineController.edge, 0, .1f);
        // The fronts at -4 and 6 have their midpoint at 1, which the edge then approaches.
        Place(false, -4);
        Place(true, 6);
        Run(.5f);
        Assert.InRange(BorderlineController.edge, .1f, .9f);
        Run(3);
        Assert.InRange(BorderlineController.edge, .9f, 1);
    }

    [Fact]
    public void CheatToolStartsAtDoubleSpeedAndNumberKeysSetTheTimeScale()
    {
        new GameObject("Cheat Tool").AddComponent<CheatTool>();
        Engine.Step();
        // After one step the cheat tool has set the time scale to 2.
        Assert.Equal(2, Time.timeScale);
        var scales = new[] { 1f, 2, 3, 5, 10 };
        for (var key = KeyCode.Alpha1; key <= KeyCode.Alpha5; key++)
        {
            // A press counts only on the next frame, so each key needs a step before its scale
            // shows. Alpha1 to Alpha5 are consecutive, so key - Alpha1 indexes 1, 2, 3, 5, 10.
            Input.PressKey(key);
            Engine.Step();
            Assert.Equal(scales[key - KeyCode.Alpha1], Time.timeScale);
        }
    }

    [Fact]
    public void RegistryFindsNearestInRangeAndWeakestAndFiltersTargetsByReach()
    {
        var added = new List<Creep>();
        var removed = new List<Creep>();
        CreepManager.Instance.CreepAdded += added.Add;
        CreepManager.Instance.CreepRemoved += removed.Add;
        var a = Place(false, 1, health: 5);
        var b = Place(false, 2, health: 3);
        var c = Place(true, -1, health: 3);
        // Adding a creep that is already registered raises no second CreepAdded.
        CreepManager.Instance.AddCreep(a);
        Assert.Equal(new[] { a, b, c }, added);
        var registry = CreepManager.Instance;
        // a and c are both 1 from the origin, and a is returned.
        Assert.Equal(a, registry.GetNearestCreep(Vector2.zero, x => true));
        Assert.Equal(new[] { a, c }, registry.GetCreepsInRange(Vector2.zero, 1.8f, x => true));
        // The extra true lets b, 2 away, into the 1.8 range as well.
        Assert.Equal(new[] { a, b, c }, registry.GetCreepsInRange(Vector2.zero, 1.8f, x => true, true));
        // b and c both have 3 health, and b is returned.
        Assert.Equal(b, registry.GetWeakestCreepInRange(Vector2.zero, 2, x => true));
        Assert.Null(registry.GetNearestCreep(Vector2.zero, x => false));
        Assert.Null(registry.GetWeakestCreepInRange(Vector2.zero, 2, x => false));

        var source = Place(false, 0);
        var enemyBase = Place(true, 5, type: CreepData.TargetType.Base);
        var flying = Place(true, 5, type: CreepData.TargetType.Flying);
        var filter = source.GetComponent<AttackBehaviour>();
        // Sets the source's reach, then lists the creeps in a wide range that pass its filter. The
        // source is light, so only the dark creeps c, enemyBase and flying can pass.
        Creep[] Passing(AttackData.Reach reach)
        {
            filter.data.reach = reach;
            return registry.GetCreepsInRange(Vector2.zero, 100, filter.TargetFilter(source));
        }
        Assert.Equal(new[] { enemyBase }, Passing(AttackData.Reach.BaseOnly));
        Assert.Equal(new[] { c, enemyBase }, Passing(AttackData.Reach.Ground));
        Assert.Equal(new[] { enemyBase, flying }, Passing(AttackData.Reach.Flying));
        Assert.Equal(new[] { c, enemyBase, flying }, Passing(AttackData.Reach.All));
        // Reach 3 matches no case, so the filter passes nothing and logs an error. Debug.LogError
        // writes to Console.Error, which is swapped here to capture that message.
        var errors = new StringWriter();
        var standardError = Console.Error;
        Console.SetError(errors);
        Assert.Empty(Passing((AttackData.Reach)3));
        Console.SetError(standardError);
        Assert.Contains("unexpected reach", errors.ToString());

        // Removing a creep twice raises CreepRemoved only once.
        registry.RemoveCreep(a);
        registry.RemoveCreep(a);
        Assert.Equal(new[] { a }, removed);
    }
}
