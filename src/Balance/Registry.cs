using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Dorlezo.GameMath;

namespace Dorlezo.Balance
{
    /// <summary>
    /// The game's balance numbers. Base values come from balance.txt, embedded in this library,
    /// one "key = value" a line; a Rational is written as 107/100.
    /// </summary>
    public static class Registry
    {
        private static readonly Dictionary<string, string> s_base_values = load();
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        /// <summary>
        /// Returns the same DynamicValue for a key at every call, so that a modifier applied
        /// through one reference is seen through all of them.
        /// </summary>
        public static DynamicValue<T> GetValue<T>(string key)
        {
            object value;
            if (!s_values.TryGetValue(key, out value))
            {
                string text;
                if (!s_base_values.TryGetValue(key, out text))
                    throw new KeyNotFoundException("No balance value for " + key);

                value = new DynamicValue<T>(parse<T>(text));
                s_values[key] = value;
            }
            return (DynamicValue<T>)value;
        }

        private static T parse<T>(string text)
        {
            if (typeof(T) == typeof(Rational))
            {
                var parts = text.Split('/');
                return (T)(object)new Rational(long.Parse(parts[0], CultureInfo.InvariantCulture), long.Parse(parts[1], CultureInfo.InvariantCulture));
            }
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        private static Dictionary<string, string> load()
        {
            var values = new Dictionary<string, string>();
            using (var reader = new StreamReader(typeof(Registry).Assembly.GetManifestResourceStream("balance.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split('=');
                    if (parts.Length == 2)
                        values[parts[0].Trim()] = parts[1].Trim();
                }
            }
            return values;
        }
    }
}
