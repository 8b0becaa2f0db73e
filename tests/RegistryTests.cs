/*
 * Checks that Registry hands out one shared DynamicValue per key, parses Rational and int entries,
 * names a missing key in its error, and multiplies a value by its modifiers until they are
 * removed.
 */
using System.Collections.Generic;
using Dorlezo.Balance;
using Dorlezo.GameMath;
using Xunit;

namespace Dorlezo.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void GetValue_gives_one_object_per_key_read_from_the_balance_file()
        {
            Assert.Same(Registry.GetValue<float>("heros.revive-cost"), Registry.GetValue<float>("heros.revive-cost"));
            Assert.Equal("107/100", Registry.GetValue<Rational>("heros.cost-base").Value.ToString());
            Assert.Equal(10, (int)Registry.GetValue<int>("heros.revive-cost-period"));

            var error = Assert.Throws<KeyNotFoundException>(() => Registry.GetValue<int>("heros.unknown"));
            Assert.Contains("heros.unknown", error.Message);
        }

        [Fact]
        public void Modifiers_multiply_the_value_until_removed()
        {
            var value = Registry.GetValue<float>("heros.revive-cost");
            int changes = 0;
            value.OnValueChange.StrippedEvent += () => changes++;

            var doubled = new RegistryValueModifier(2f);
            var raised = new RegistryValueModifier(1.5f);
            value.AddModifier(doubled);
            value.AddModifier(raised);
            // 5 × 2 × 1.5 = 15.
            Assert.Equal(15f, value.Value);

            value.RemoveModifier(null);
            // Removing a modifier that is not applied fires no change, so the count stays at the
            // two additions.
            Assert.Equal(2, changes);
            value.RemoveModifier(doubled);
            Assert.Equal(7.5f, value.Value);
            value.RemoveModifier(raised);
            // With both modifiers removed, the shared value is back at its base for other tests.
            Assert.Equal(5f, value.Value);
        }
    }
}
