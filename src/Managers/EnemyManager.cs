using Dorlezo.GameMath;

namespace Dorlezo.Managers
{
    public enum DamageSource
    {
        HERO,
    }

    /// <summary>
    /// Holds the health of the current enemy.
    /// </summary>
    public static class EnemyManager
    {
        public static BigInteger Health { get; private set; }

        public static void spawnEnemy(BigInteger health)
        {
            Health = health;
        }

        /// <summary>
        /// Lowers the health by damage * multiplier, never below zero.
        /// </summary>
        public static void damageEnemy(BigInteger damage, bool critical, DamageSource source, float multiplier)
        {
            Health = Health - damage * multiplier;
            if (Health.Value < 0)
                Health = 0;
        }
    }
}
