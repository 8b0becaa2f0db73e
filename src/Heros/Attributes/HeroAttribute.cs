/*
 * Applies or withdraws one hero attribute's registry modification according to two flags in its
 * shared HeroAttributeState. Apply keeps the modifier that the definition's Modification returns.
 * Die and resetAttribute remove that modifier from the loaded registry value. Unlocking while the
 * hero is dead only sets the flag, and Revive applies the modification later.
 */
using Dorlezo.Util;
using Dorlezo.Unlocks;
using Dorlezo.Heros;
using Dorlezo.Managers;
using System.Globalization;
using Dorlezo.Balance;

namespace Dorlezo.Heros.Attributes
{
    public class HeroAttribute
    {
        /// <summary>
        /// The same object the hero keeps in its saved attribute states, so flag changes here
        /// persist with the hero.
        /// </summary>
        HeroAttributeState State
        {
            get;
            set;
        }

        public HeroAttributeDefinition Definition
        {
            get;
            private set;
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        internal void unlockAttribute()
        {
            // Asserts the attribute is still locked, so each attribute is unlocked only once
            // between resets.
            Assert.False(State.Unlocked);

            State.Unlocked = true;

            // While the hero is dead, Revive applies it instead.
            if(!State.Dead)
                Apply();
        }

        public string Description
        {
            get
            {
                // Tap-damage attributes take precedence in the text. The multiplier and the
                // modification's own name are only used when this bump is effectively zero.
                if(Definition.TapDamageBump > 0.001f)
                {
                    return Definition.TapDamageBump.ToString("P1") + " All Hero DPS to Tap Damage";
                }

                if(Definition.DamageMultiplier > 1.01)
                {
                    var format = new CultureInfo("en-US", false).NumberFormat;
                    format.PercentGroupSeparator = " ";
                    // Example: a multiplier of 1.5 reads as +50% Damage. The space separator only
                    // shows in large values such as multiplier 11.
                    return "+" + (Definition.DamageMultiplier - 1).ToString("P0", format) + " Damage";
                }

                return Definition.Modification.ReadableName + " " + Definition.Modification.ReadableChange();
            }
        }

        public bool IsUnlocked
        {
            get { return State.Unlocked; }
        }

        RegistryValueModifier modifier;

        internal HeroAttribute(HeroAttributeDefinition definition, HeroAttributeState state)
        {
            Definition = definition;
            State = state;

            if(state.Unlocked && !state.Dead)
                Apply();
        }

        // Apply the modification.
        void Apply()
        {
            // The returned modifier is the handle Die and resetAttribute need to remove the
            // modification later.
            modifier = Definition.Modification.Apply();
        }

        internal void Die()
        {
            State.Dead = true;
            // Removes the modifier but keeps Unlocked, so Revive can reapply it.
            Definition.Modification.LoadValue().RemoveModifier(modifier);
        }

        internal void Revive()
        {
            // Asserts the hero died first, so this must follow Die.
            Assert.True(State.Dead);
            State.Dead = false;

            if(State.Unlocked)
                Apply();
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        internal void resetAttribute()
        {
            Definition.Modification.LoadValue().RemoveModifier(modifier);
            State.Unlocked = false;
        }
    }
}
