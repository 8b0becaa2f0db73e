using Dorlezo.GameMath;
using Dorlezo.Heros.Attributes;

namespace Dorlezo.Heros
{
    public interface IHeroDefinition
    {
        string Name { get; }
        HeroAttributeDefinition[] Attributes { get; }
        float AttacksPerSecond { get; }

        /// <summary>
        /// The hero's place in the balance formula; see Hero.calculateDamagePerSecond.
        /// </summary>
        int BalanceID { get; }
        BigInteger InitialCost { get; }
    }
}
