using Dorlezo.GameMath;
using Dorlezo.Heros.Attributes;

namespace Dorlezo.Heros
{
    /// <summary>
    /// Plain hero data, filled by the caller.
    /// </summary>
    public class HeroDefinition : IHeroDefinition
    {
        public string Name { get; set; }
        public HeroAttributeDefinition[] Attributes { get; set; }
        public float AttacksPerSecond { get; set; }
        public int BalanceID { get; set; }
        public BigInteger InitialCost { get; set; }
    }
}
