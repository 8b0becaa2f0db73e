/*
 * Exercises Hero through HeroManager with the balance values from balance.txt: unlocking and
 * levelling, attribute unlocks, registry modifications shared between heroes, strikes and misses
 * in update, death and revival, and prestige. xUnit builds a new class instance, and so a new
 * manager, for each test. Dispose then prestiges the heroes, which removes the knight's applied
 * modifications from Registry, and restores the enemy health read at construction.
 */
using System;
using Dorlezo.Balance;
using Dorlezo.GameMath;
using Dorlezo.Heros;
using Dorlezo.Heros.Attributes;
using Dorlezo.Managers;
using Dorlezo.Unlocks;
using Xunit;

// Registry and EnemyManager are static: the tests run one at a time, and each leaves them as it
// found them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dorlezo.Tests
{
    public class HeroTests : IDisposable
    {
        /// <summary>
        /// Read before the test spawns any enemy, so that Dispose can put it back.
        /// </summary>
        private readonly BigInteger m_health = EnemyManager.Health;
        private readonly HeroManager manager = new HeroManager(new[] {
            new HeroDefinition { Name = "Knight", BalanceID = 1, AttacksPerSecond = 2, InitialCost = 100, Attributes = new[] {
                new HeroAttributeDefinition { LevelRequired = 10, DamageMultiplier = 1.5f, Modification = new Modification("heros.attack-speed", "Attack Speed", 1f) },
                new HeroAttributeDefinition { LevelRequired = 25, TapDamageBump = 0.04f, Modification = new Modification("heros.attack-speed", "Attack Speed", 1f) },
                new HeroAttributeDefinition { LevelRequired = 50, Modification = new Modification("heros.damage-multiplier", "All Hero Damage", 1.1f) },
            } },
            new HeroDefinition { Name = "Archer", BalanceID = 2, AttacksPerSecond = 1, InitialCost = 500, Attributes = new HeroAttributeDefinition[0] },
        });

        private Hero Knight { get { return manager.Heroes[0]; } }
        private Hero Archer { get { return manager.Heroes[1]; } }

        public void Dispose()
        {
            manager.prestige();
            EnemyManager.spawnEnemy(m_health);
        }

        private void unlockAllAttributes()
        {
            Knight.unlock();
            // From level 1 after unlock, 49 more levels reach 50, the highest LevelRequired, so
            // the loop can unlock all three attributes.
            Knight.increaseLevel(49);
            while (Knight.HasNextAttribute)
                Knight.unlockAttribute();
        }

        [Fact]
        public void Unlock_and_levels_follow_the_balance_formula()
        {
            Assert.Equal("0", Knight.DamagePerSecond.ToString());
            // A locked hero cannot be levelled.
            Assert.Throws<InvalidOperationException>(() => Knight.increaseLevel(1));

            Knight.unlock();
            // 0.981 * 0.075 * 100 / 0.75 = 9.81, truncated, plus damage-start 1.
            Assert.Equal(1, Knight.Level);
            Assert.Equal("10", Knight.DamagePerSecond.ToString());
            // 10 DPS spread over 2 attacks a second.
            Assert.Equal("5", Knight.DamagePerAttack.ToString());
            // Costs grow by the 107/100 cost base: 100 × 1.07 = 107; 100 × 1.07² = 114.49,
            // truncated to 114; and, after two more levels, 100 × 1.07³ = 122.5, truncated to 122.
            Assert.Equal("107", Knight.Cost.ToString());
            Assert.Equal("114", Knight.getLevelDiffCost(2).ToString());
            // The next level doubles the level-1 DPS, so the difference is 10.
            Assert.Equal("20", Knight.NextLevelValue.ToString());
            Assert.Equal("10", Knight.LevelValueDifference.ToString());

            Knight.increaseLevel(2);
            Assert.Equal(3, Knight.Level);
            Assert.Equal("122", Knight.Cost.ToString());
        }

        [Fact]
        public void Attributes_unlock_at_their_level_and_raise_damage()
        {
            Knight.unlock();
            Archer.unlock();
            // Level 1 is below the first LevelRequired of 10.
            Assert.False(Knight.ReadyForNextAttribute);
            // The level cost at level 10, 100 * 1.07^9 truncated to 183, times 5.
            Assert.Equal("915", Knight.AttributeUnlockCost.ToString());

            Knight.increaseLevel(9);
            Assert.True(Knight.ReadyForNextAttribute);
            Assert.Equal("103", Knight.DamagePerSecond.ToString());
            Knight.unlockAttribute();
            // The first attribute's 1.5 multiplier: 103 × 1.5 = 154.5, truncated to 154.
            Assert.Equal("154", Knight.DamagePerSecond.ToString());
            // The next attribute needs level 25.
            Assert.False(Knight.ReadyForNextAttribute);

            // Descriptions are built from DamageMultiplier as a percent, from TapDamageBump 0.04
            // shown starting with 4.0, and from the Modification's readable name with its signed
            // change.
            Assert.Equal("+50% Damage", Knight.Attributes[0].Description);
            Assert.StartsWith("4.0", Knight.Attributes[1].Description);
            Assert.EndsWith("All Hero DPS to Tap Damage", Knight.Attributes[1].Description);
            Assert.Equal("All Hero Damage +10%", Knight.Attributes[2].Description);
        }

        [Fact]
        public void A_modification_raises_other_heroes_damage_through_the_registry()
        {
            Archer.unlock();
            // The archer at level 1, with the shared multiplier at its base value of 1.
            Assert.Equal("47", Archer.DamagePerSecond.ToString());

            unlockAllAttributes();
            Assert.False(Knight.HasNextAttribute);
            // With no attribute left, the unlock cost is 0.
            Assert.Equal("0", Knight.AttributeUnlockCost.ToString());
            Assert.Equal(1.1f, Registry.GetValue<float>("heros.damage-multiplier").Value, 5);
            // The knight's third attribute multiplies every hero's damage: 47 × 1.1 = 51.7,
            // truncated to 51.
            Assert.Equal("51", Archer.DamagePerSecond.ToString());
        }

        [Fact]
        public void Update_strikes_when_ready_and_misses_an_enemy_with_no_health()
        {
            Knight.unlock();
            EnemyManager.spawnEnemy(0);
            // Half a second at 2 attacks a second makes the knight ready; with no enemy health it
            // misses, and the miss uses up that readiness.
            manager.update(0.5f);
            Assert.False(Knight.ReadyToAttack);

            EnemyManager.spawnEnemy(1000);
            manager.update(0.25f);
            // A quarter second is not yet a full attack period of 0.5 seconds.
            Assert.Equal("1000", EnemyManager.Health.ToString());
            manager.update(0.25f);
            // The second quarter completes the period: one strike of 5 damage.
            Assert.Equal("995", EnemyManager.Health.ToString());

            EnemyManager.spawnEnemy(3);
            manager.update(0.5f);
            // A strike of 5 damage on 3 health is clamped to 0.
            Assert.Equal("0", EnemyManager.Health.ToString());
        }

        [Fact]
        public void A_killed_hero_loses_its_modifiers_until_update_revives_it()
        {
            Archer.unlock();
            Knight.unlock();
            Knight.increaseLevel(49);
            Knight.unlockAttribute();
            Knight.unlockAttribute();
            int deaths = 0, revivals = 0;
            Knight.OnDeath.StrippedEvent += () => deaths++;
            Knight.OnRevive.StrippedEvent += () => revivals++;

            manager.killHero(Knight, TimeSpan.FromMinutes(23));
            // The last attribute, unlocked while its hero is dead, takes effect at revival, once.
            Knight.unlockAttribute();
            Assert.Equal(1, deaths);
            // Death removes the knight's applied modifications, so the multiplier and the archer's
            // damage fall back to their base values.
            Assert.Equal(1f, Registry.GetValue<float>("heros.damage-multiplier").Value);
            Assert.Equal("47", Archer.DamagePerSecond.ToString());
            Assert.InRange(Knight.DeathTimer.TotalMinutes, 22.9, 23);
            Assert.Equal(15, Knight.ReviveCost);
            Assert.False(Knight.ReviveReady);

            EnemyManager.spawnEnemy(1000);
            manager.update(0.5f);
            Assert.False(Knight.State.Alive);
            // A dead hero does not strike.
            Assert.Equal("1000", EnemyManager.Health.ToString());

            manager.killHero(Knight, TimeSpan.Zero);
            // Killing the knight again with a zero duration makes it due for revival at the next
            // update.
            Assert.True(Knight.ReviveReady);
            manager.update(0.1f);
            Assert.True(Knight.State.Alive);
            Assert.Equal(1, revivals);
            // Revival re-applies all three modifications, including the one unlocked while dead,
            // so the archer is back at 51.
            Assert.Equal("51", Archer.DamagePerSecond.ToString());
        }

        [Fact]
        public void Prestige_locks_the_heroes_and_their_attributes()
        {
            Archer.unlock();
            unlockAllAttributes();
            manager.prestige();

            Assert.Equal(0, Knight.Level);
            Assert.False(Knight.IsUnlocked);
            Assert.Equal("0", Knight.DamagePerSecond.ToString());
            Assert.Equal("0", Archer.DamagePerSecond.ToString());
            Assert.All(Knight.Attributes, a => Assert.False(a.IsUnlocked));
            Assert.Equal(0, Knight.NextAttributeIndex);
            // Prestige leaves both heroes at DPS 0, every attribute locked and the shared
            // multiplier back at 1.
            Assert.Equal(1f, Registry.GetValue<float>("heros.damage-multiplier").Value);
        }
    }
}
