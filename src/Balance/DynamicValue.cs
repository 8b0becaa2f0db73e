using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dorlezo.Event;
using Dorlezo.GameMath;

namespace Dorlezo.Balance
{
    /// <summary>
    /// A balance value shared through the Registry: the base value with every applied modifier
    /// multiplied in.
    /// </summary>
    public class DynamicValue<T>
    {
        public readonly DockyardEvent OnValueChange = new DockyardEvent();

        private readonly T m_base;
        private readonly List<RegistryValueModifier> m_modifiers = new List<RegistryValueModifier>();

        public DynamicValue(T base_value)
        {
            m_base = base_value;
        }

        /// <summary>
        /// Modifiers work on numbers that convert to double (int, float); the game applies none
        /// to a Rational value, which could not be read with one.
        /// </summary>
        public T Value
        {
            get
            {
                if (m_modifiers.Count == 0)
                    return m_base;

                double factor = m_modifiers.Aggregate(1.0, (f, m) => f * m.Factor);
                return (T)Convert.ChangeType(Convert.ToDouble(m_base, CultureInfo.InvariantCulture) * factor, typeof(T), CultureInfo.InvariantCulture);
            }
        }

        public void AddModifier(RegistryValueModifier modifier)
        {
            m_modifiers.Add(modifier);
            OnValueChange.Fire();
        }

        /// <summary>
        /// A modifier that is not applied, null included, is ignored.
        /// </summary>
        public void RemoveModifier(RegistryValueModifier modifier)
        {
            if (m_modifiers.Remove(modifier))
                OnValueChange.Fire();
        }

        public static implicit operator T(DynamicValue<T> value)
        {
            return value.Value;
        }

        public static explicit operator BigInteger(DynamicValue<T> value)
        {
            return new BigInteger(Convert.ToDouble(value.Value, CultureInfo.InvariantCulture));
        }
    }
}
