using System;
using Dorlezo.Heros;

namespace Dorlezo.Code.Data
{
    /// <summary>
    /// What is kept of one hero between sessions.
    /// </summary>
    public class HeroState
    {
        /// <summary>
        /// The attribute states are left null for Hero to fill.
        /// </summary>
        public HeroState(int attribute_count)
        {
            AttributeStates = new HeroAttributeState[attribute_count];
        }

        public int Level { get; set; }
        public bool Unlocked { get; set; }
        public bool Alive { get; set; } = true;

        /// <summary>
        /// Seconds since the last attack, or since death or revival.
        /// </summary>
        public float Time { get; set; }
        public DateTime RespawnTime { get; set; }
        public DateTime DeathTime { get; set; }
        public int NextAttributeIndex { get; set; }
        public HeroAttributeState[] AttributeStates { get; set; }

        /// <summary>
        /// Back to level 0 and locked. Death is left as it is.
        /// </summary>
        public void Prestige()
        {
            Level = 0;
            Unlocked = false;
        }
    }
}
