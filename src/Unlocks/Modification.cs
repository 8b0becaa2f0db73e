using System.Globalization;
using Dorlezo.Balance;

namespace Dorlezo.Unlocks
{
    /// <summary>
    /// A change that multiplies a float registry value by Factor while it is applied.
    /// </summary>
    public class Modification
    {
        public Modification(string key, string readable_name, float factor)
        {
            Key = key;
            ReadableName = readable_name;
            Factor = factor;
        }

        public string Key { get; private set; }
        public string ReadableName { get; private set; }
        public float Factor { get; private set; }

        public DynamicValue<float> LoadValue()
        {
            return Registry.GetValue<float>(Key);
        }

        /// <summary>
        /// Adds a new modifier with Factor to the value and returns it, for removal later.
        /// </summary>
        public RegistryValueModifier Apply()
        {
            var modifier = new RegistryValueModifier(Factor);
            LoadValue().AddModifier(modifier);
            return modifier;
        }

        /// <summary>
        /// The change as a signed percent. Example: a factor of 1.1 gives "+10%".
        /// </summary>
        public string ReadableChange()
        {
            return (Factor - 1).ToString("+0%;-0%", CultureInfo.InvariantCulture);
        }
    }
}
