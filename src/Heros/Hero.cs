/*
 * Combines a hero's static definition, its mutable HeroState and tunable registry values to
 * compute damage per second, level costs and attribute costs. After each level, attribute or
 * prestige change, updateDamage and updateCost recompute the figures and empty the per-level
 * caches behind getLevelDiffCost and getLevelValue. Each HeroAttribute shares its state object
 * with State.AttributeStates, so unlocks, deaths and revivals reach the saved state. The attack
 * cycle runs update until readiness is set, then Attack or MissAttack restarts the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorlezo.Managers;
using Dorlezo.Heros;
using Dorlezo.Heros.Attributes;
using Dorlezo.Timing;
using Dorlezo.Util;
using Dorlezo.Util.Store;
using Dorlezo.Code.Data;
using Dorlezo.Event;
using Dorlezo.GameMath;
using Dorlezo.Balance;
using Dorlezo.Util.Extensions;
namespace Dorlezo.Heros {
    public class Hero : IMultiLevelStoreItem<BigInteger>, IHero {
        public readonly DockyardEvent OnDamageChange = new DockyardEvent();
        public readonly DockyardEvent OnLevelChange = new DockyardEvent();
        public readonly DockyardEvent OnDeath = new DockyardEvent();
        public readonly DockyardEvent OnRevive = new DockyardEvent();

        /// <summary>
        /// Set by update once enough time has passed; cleared by Attack and MissAttack.
        /// </summary>
        private bool m_attack_ready;

        private BigInteger m_attribute_cost;
        /// <summary>
        /// Keyed by absolute target level, not by difference, so it must be cleared whenever the
        /// level or the cost inputs change.
        /// </summary>
        private readonly Dictionary<int, BigInteger> m_level_costs = new Dictionary<int, BigInteger>();
        /// <summary>
        /// DPS per absolute level. updateDamage clears it because attributes and multipliers change
        /// the results.
        /// </summary>
        private readonly Dictionary<int, BigInteger> m_level_values = new Dictionary<int, BigInteger>();

        private readonly DynamicValue<int> damageStart = Registry.GetValue<int>("heros.damage-start");
        private readonly DynamicValue<Rational> damageBase = Registry.GetValue<Rational>("heros.damage-base");
        private readonly DynamicValue<Rational> costBase = Registry.GetValue<Rational>("heros.cost-base");
        private readonly DynamicValue<float> attributeMultiplier = Registry.GetValue<float>("heros.attribute-cost-multiplier");

        private readonly DynamicValue<float> attackSpeedMultiplier = Registry.GetValue<float>("heros.attack-speed");
        private readonly DynamicValue<float> damageMultiplier = Registry.GetValue<float>("heros.damage-multiplier");

        private readonly DynamicValue<float> reviveCostPerPeriod = Registry.GetValue<float>("heros.revive-cost");
        private readonly DynamicValue<int> reviveCostPeriod = Registry.GetValue<int>("heros.revive-cost-period");

        public Hero(IHeroDefinition definition, HeroState state) {
            Definition = definition;
            this.State = state;

            Attributes = new HeroAttribute[definition.Attributes.Length];

            for(int i = 0; i < Attributes.Length; i++) {
                // Missing entries become a fresh default state before the attribute is built, so
                // the attribute and the hero share one object.
                if(this.State.AttributeStates[i] == null) {
                    this.State.AttributeStates[i] = HeroAttributeState.Default;
                }

                Attributes[i] = new HeroAttribute(definition.Attributes[i], this.State.AttributeStates[i]);
            }
            // Changes to either registry multiplier recompute damage and notify listeners.
            damageMultiplier.OnValueChange.StrippedEvent += UpdateDamageStat;
            attackSpeedMultiplier.OnValueChange.StrippedEvent += UpdateDamageStat;
            updateDamage();
            updateCost();
        }
        public IHeroDefinition Definition { get; private set; }
        public string Name {
            get { 
                return Definition.Name;
            }
        }

        public BigInteger DamagePerSecond {get;set;}

        public BigInteger DamagePerAttack {get;set;}

        public float AttacksPerSecond {
            get {
                // The definition's base rate scaled by the registry speed multiplier.
                return Definition.AttacksPerSecond * attackSpeedMultiplier;
            }
        }

        public HeroState State {get; private set;}

        #region IHero

        public BigInteger Cost {get{
            // Price of going from the current level to the next one, served from the cost cache.
            return getLevelDiffCost(1);
        }}

        public int ReviveCost {
            get {
                var timeLeft = State.RespawnTime - Time.ServerNow;
                // Rounds the remaining time up to whole periods, then charges per period. Example:
                // period 5, cost 2.5 and 12 minutes left give ceil(2.4) = 3 periods, so 3 * 2.5 =
                // 7.5, rounded up to 8.
                return (int)
                       Math.Ceiling(
                            (TimeSpan.FromMinutes(reviveCostPeriod * 
                                Math.Ceiling(timeLeft.TotalMinutes / reviveCostPeriod)
                                ).TotalMinutes / reviveCostPeriod) * reviveCostPerPeriod);
            }
        }
        public int Level {get{return State.Level;}}
        public BigInteger CurrentLevelValue {get{return DamagePerSecond;}}
        public BigInteger NextLevelValue {get{
            // DPS at Level + 1, computed through the value cache.
            return getLevelValue(1);
        }}

        public BigInteger LevelValueDifference {get{
            return NextLevelValue - CurrentLevelValue;
        }}

        public bool IsUnlocked {
            get { return State.Unlocked; }
        }

        public bool ReadyToAttack {
            get {
                return m_attack_ready;
            }
        }

        public TimeSpan DeathTimer {
            get { return State.RespawnTime - Time.ServerNow; }
        }

        public bool ReviveReady {
            get {
                // Dead and past the respawn time. revive itself does not check this.
                return !State.Alive && Time.ServerNow >= State.RespawnTime;
            }
        }

        #endregion

        #region AttributeHandling

        public bool HasNextAttribute {
            get { return NextAttributeIndex >= 0 && NextAttributeIndex < Attributes.Length; }
        }

        public bool ReadyForNextAttribute {
            get {
                return HasNextAttribute && Level >= LevelRequiredForAttribute(NextAttribute);
            }
        }

        public HeroAttribute NextAttribute {
            get {
                // Indexes past the end once all attributes are unlocked, so callers check
                // HasNextAttribute first.
                return Attributes[NextAttributeIndex];
            }
        }

        public HeroAttribute[] Attributes {
            get; private set;
        }

        public BigInteger AttributeUnlockCost {
            get {
                return m_attribute_cost;
            }
        }

        public int NextAttributeIndex {
            get {
                return State.NextAttributeIndex;
            }
        }

        #endregion



        #region Events

        void UpdateDamageStat()
        {
            updateDamage();
            OnDamageChange.Fire();
        }

        internal void updateDamage() {
            // A locked hero deals no damage.
            DamagePerSecond = IsUnlocked ? calculateDamagePerSecond(State.Level) : 0;

            float delta = 1f/Definition.AttacksPerSecond;
            // Uses the definition's base rate. Example: base rate 2 gives delta 0.5, so 1000 DPS
            // becomes 500 per attack.
            DamagePerAttack = DamagePerSecond * delta;

            m_level_values.Clear();
        }

        void updateCost()
        {
            if(HasNextAttribute)
                m_attribute_cost = calculateAttributeCost(NextAttribute);
            else
                m_attribute_cost = 0;
            m_level_costs.Clear();
        }

        #endregion

        #region Calculations
        BigInteger calculateDamagePerSecond(int level)
        {
            // The hero factor is BalanceID capped at 15, while the power itself uses the uncapped
            // BalanceID.
            int hero_level = Definition.BalanceID > 15 ? 15 : Definition.BalanceID;
            // Shrinks by a factor of 0.904 for each level past 1, scaled by a per-hero factor, and
            // is bounded below by a fixed floor.
            var levelup_component = Math.Max(Math.Pow(0.904, (level - 1)) * Math.Pow((1 - (0.019 * hero_level)), Definition.BalanceID), -0.032467532467532464);

            // Growth term. At level 1 it is 1.075 - 1 = 0.075, and it rises steeply with level.
            var level_loss_component = Math.Pow(1.075, level) - 1;

            var level_cost_component = calculateLevelCost(level);

            // Counts attributes that are unlocked or whose required level is below the given
            // level, so projected levels include attributes reached by then. Their multipliers are
            // combined with the registry damage multiplier and multiplied together.
            var attrib_multiplier_component = Attributes
                .Where(a => LevelRequiredForAttribute(a) < level || a.IsUnlocked)
                .Select(a => a.Definition.DamageMultiplier)
                .Zip(damageMultiplier)
                .Aggregate((a, b) => a * b);

            var value =
                levelup_component *
                level_loss_component *
                level_cost_component.Value /
                    0.75
                * attrib_multiplier_component;

            // The fixed starting damage is added on top of the computed value.
            return (BigInteger)damageStart + new BigInteger(value);
        }

        internal float CalculateTapDamageBump()
        {
            // Uses the same filter as the damage multiplier, at the current level.
            return Attributes
                .Where(a => LevelRequiredForAttribute(a) < State.Level || a.IsUnlocked)
                .Select(a => a.Definition.TapDamageBump)
                .Sum();
        }

        BigInteger calculateLevelCost(int level)
        {
        	// Need to have the number of the initial cost to be zero
            // but retain scaling in terms of increase, and indepent
            level --;

            // Example: with costBase 3/2, level 3 costs InitialCost * 2.25, and level 1 costs
            // InitialCost.
            return Definition.InitialCost * Math.Pow(costBase.Value.ToDouble(), level);
        }
        #endregion

        #region State
        public void Strike() {
            // Deals one attack's worth of damage, computed at the last updateDamage.
            EnemyManager.damageEnemy(DamagePerAttack, false, DamageSource.HERO, 1f);
        }

        public int LevelRequiredForAttribute(HeroAttribute attribute)
        {
            return attribute.Definition.LevelRequired;
        }

        internal void die(TimeSpan duration)
        {
            // Time is reset so the attack timer starts fresh after revival.
            State.Alive = false;
            State.Time = 0;

            State.RespawnTime = Time.ServerNow + duration;
            State.DeathTime = Time.ServerNow;

            foreach (var attribute in Attributes)
            {
                // Each attribute removes its modifier, so dead heroes contribute no attribute
                // effects.
                attribute.Die();
            }

            OnDeath.Fire();
        }

        internal void revive()
        {
            State.Time = 0;
            State.Alive = true;


            foreach (var attribute in Attributes)
            {
                // HeroAttribute.Revive asserts the attribute is dead, so revive must follow die.
                attribute.Revive();
            }

            OnRevive.Fire();
        }
        #endregion

        #region Mutation
        internal void Prestige()
        {
            // Attributes are reset before State.Prestige, so their modifiers are removed while
            // they are still known.
            removeAttributes();
            State.Prestige();

            m_level_costs.Clear();
            m_level_values.Clear();

            updateDamage();
            updateCost();

            OnLevelChange.Fire();
        }
        public void update(float delta_time)
        {
            State.Time += delta_time;

            // Readiness is only set while alive. Example: 2 attacks per second requires 0.5 s to
            // accumulate.
            if(!ReadyToAttack && State.Alive && State.Time >= 1/AttacksPerSecond)
            {
                m_attack_ready = true;
            }
        }

        internal void Attack()
        {
            // Attack and MissAttack reset the same timer, so hit or miss both wait a full
            // interval.
            m_attack_ready = false;
            State.Time = 0;
        }

        internal void MissAttack()
        {
            m_attack_ready = false;
            State.Time = 0;
        }

        /// <summary>
        /// Increases the level of the hero by the given amount.
        /// </summary>
        /// <param name="amount"></param>
        public void increaseLevel(int amount)
        {
            // The assertion requires Unlocked, which is why unlock sets that flag before calling
            // this.
            Assert.True(IsUnlocked, "Hero muct be unlocked!");

            State.Level += amount;

            updateDamage();
            updateCost();

            OnLevelChange.Fire();
        }

        /// <summary>
        /// Public API for unlocking the hero.
        /// </summary>
        public void unlock()
        {
            State.Unlocked = true;
            increaseLevel(1);
        }

        /// <summary>
        /// Public API for unlocking the next attribute.
        /// </summary>
        public void unlockAttribute()
        {
            // No bounds check here; callers rely on ReadyForNextAttribute. The attribute asserts
            // it was still locked.
            Attributes[NextAttributeIndex].unlockAttribute();
            State.NextAttributeIndex++;

            updateDamage();
            updateCost();

            OnLevelChange.Fire();
        }

        BigInteger calculateAttributeCost(HeroAttribute attribute)
        {
            // The level cost at the attribute's required level, scaled by the registry multiplier.
            return BigInteger.MultiplyFloating(calculateLevelCost(LevelRequiredForAttribute(attribute)), attributeMultiplier);
        }

        public BigInteger getLevelDiffCost(int level_diff)
        {
            // Example: at level 10 a difference of 1 looks up key 11 in the cache.
            int target_level = level_diff + Level;

            if(m_level_costs.ContainsKey(target_level)) {
                return m_level_costs[target_level];
            }

            BigInteger cost = calculateLevelCost(target_level);
            
            m_level_costs[target_level] = cost;
            return cost;
        }

        public BigInteger getLevelValue(int level_diff) {
            int target_level = State.Level + level_diff;
            if(m_level_values.ContainsKey(target_level)) {
                return m_level_values[target_level];
            }

            BigInteger value = calculateDamagePerSecond(target_level);

            m_level_values[target_level] = value;
            return value;
        }

        public BigInteger getLevelDiffValue(int level_diff) {
            int target_level = level_diff + Level;
            if(m_level_values.ContainsKey(target_level)) {
                // The difference from the current DPS. A cache hit skips recomputation.
                return m_level_values[target_level] - DamagePerSecond;
            }
            return getLevelValue(level_diff) - DamagePerSecond;
        }

        void removeAttributes()
        {
            foreach (var attribute in Attributes)
            {
                attribute.resetAttribute();
            }

            // Reset so that attribute unlocking starts again from the first attribute.
            State.NextAttributeIndex = 0;
        }
        #endregion
    }
}
