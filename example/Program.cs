/*
 * Builds a knight with three attributes and an archer with none, spawns one enemy, and then drives
 * both heroes through a HeroManager. It unlocks them, levels the knight through each attribute,
 * runs 30 ticks of 0.1 seconds, kills both heroes, ticks once and prestiges. The heroes share the
 * static enemy health in EnemyManager and the balance values in Registry, so the knight's third
 * attribute also raises the archer's damage.
 */
using System;
using System.Globalization;
using Dorlezo.Heros;
using Dorlezo.Heros.Attributes;
using Dorlezo.Managers;
using Dorlezo.Unlocks;

// Plays the part of the game around the library: two heroes, a few seconds of fighting, a death
// and a prestige, with the figures printed at each step.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

// 1. Every attribute carries a Modification; a factor of 1 leaves its registry value as it is.
var knight = new HeroDefinition { Name = "Knight", BalanceID = 1, AttacksPerSecond = 2, InitialCost = 100, Attributes = new[] {
    new HeroAttributeDefinition { LevelRequired = 10, DamageMultiplier = 1.5f, Modification = new Modification("heros.attack-speed", "Attack Speed", 1f) },
    new HeroAttributeDefinition { LevelRequired = 25, TapDamageBump = 0.04f, Modification = new Modification("heros.attack-speed", "Attack Speed", 1f) },
    new HeroAttributeDefinition { LevelRequired = 50, Modification = new Modification("heros.damage-multiplier", "All Hero Damage", 1.1f) },
} };
// An empty array, not null: HeroManager reads Attributes.Length for every definition.
var archer = new HeroDefinition { Name = "Archer", BalanceID = 2, AttacksPerSecond = 1, InitialCost = 500, Attributes = new HeroAttributeDefinition[0] };
Console.WriteLine("1. Heroes: {0} ({1} attributes), {2} ({3} attributes)", knight.Name, knight.Attributes.Length, archer.Name, archer.Attributes.Length);

// 2.
EnemyManager.spawnEnemy(100000);
var manager = new HeroManager(new[] { knight, archer });
var first = manager.Heroes[0];
var second = manager.Heroes[1];
// Reads the knight's figures when it is called, so the before and after lines differ.
Action<string> show = label => Console.WriteLine("   {0} level {1}: Cost {2}, DPS {3}, next level DPS {4}, attribute cost {5}",
    label, first.Level, first.Cost, first.DamagePerSecond, first.NextLevelValue, first.AttributeUnlockCost);
first.unlock();
second.unlock();
Console.WriteLine("2. Enemy health {0}; both heroes unlocked", EnemyManager.Health);
show("before");
// increaseLevel takes a number of levels to add: from level 1 after unlock, 10 - 1 = 9 brings the
// knight to level 10.
first.increaseLevel(knight.Attributes[0].LevelRequired - first.Level);
show("after ");

// 3.
Console.WriteLine("3. Attributes");
while (first.HasNextAttribute)
{
    // Math.Max keeps the count from going negative once the knight is already at or past the
    // required level.
    first.increaseLevel(Math.Max(0, first.NextAttribute.Definition.LevelRequired - first.Level));
    // Read before unlockAttribute so that the printed description is that of the attribute just
    // unlocked.
    var attribute = first.NextAttribute;
    first.unlockAttribute();
    Console.WriteLine("   level {0}: {1}; DPS {2} and {3}", first.Level, attribute.Description, first.DamagePerSecond, second.DamagePerSecond);
}

// 4.
for (int tick = 0; tick < 30; tick++)
    manager.update(0.1f);
Console.WriteLine("4. After 3 seconds of ticks the enemy's health is {0}", EnemyManager.Health);

// 5.
manager.killHero(first, TimeSpan.FromMinutes(23));
// A zero duration makes the archer ready to revive at the next update, while the knight's 23
// minutes keep it dead.
manager.killHero(second, TimeSpan.Zero);
// The colon is escaped because a custom TimeSpan format takes it as a literal only when escaped.
Console.WriteLine("5. {0} dead: DeathTimer {1:mm\\:ss}, ReviveCost {2}, ReviveReady {3}; {4} ReviveReady {5}",
    first.Name, first.DeathTimer, first.ReviveCost, first.ReviveReady, second.Name, second.ReviveReady);
manager.update(0.1f);
Console.WriteLine("   after one tick: {0} alive {1}, {2} alive {3}, DPS {4} and {5}",
    first.Name, first.State.Alive, second.Name, second.State.Alive, first.DamagePerSecond, second.DamagePerSecond);

// 6.
manager.prestige();
foreach (var hero in manager.Heroes)
    Console.WriteLine("6. After prestige {0}: level {1}, unlocked {2}, DPS {3}", hero.Name, hero.Level, hero.IsUnlocked, hero.DamagePerSecond);
