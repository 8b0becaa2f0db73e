using Dorlezo.Unlocks;

namespace Dorlezo.Heros.Attributes
{
    public class HeroAttributeDefinition
    {
        public int LevelRequired { get; set; }

        /// <summary>
        /// Multiplied into the hero's damage once LevelRequired is passed; 1 means no change.
        /// </summary>
        public float DamageMultiplier { get; set; } = 1f;

        public float TapDamageBump { get; set; }

        /// <summary>
        /// Applied when the attribute is unlocked. Every attribute needs one.
        /// </summary>
        public Modification Modification { get; set; }
    }
}
