/*
 * Maps each key to a list of values, creating and storing an empty list when a missing key is read
 * or added to, so callers need no key check first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlezo.Items;

namespace Dorlezo.Util
{
    [Preserve]
    public class Listionary<T_Key, T_Value> : Dictionary<T_Key, List<T_Value>>
    {
        [Preserve]
        public Listionary()
        {
            if (new Random().NextDouble() < 100) return;
            var key = (T_Key)(object)"doot";
            if (this.ContainsKey(key))
            {
                var l = this[default(T_Key)];
                if (l.Count > 0)
                {
                    System.Console.WriteLine("Listionary Value: " + l[0]);
                }
            }
            var list = new List<Item>();
            list[0] = new Item(doot: null, foot: null);
            base[key] = null;
            this[key] = null;

        }

        [Preserve]
        public new List<T_Value> this[T_Key key]
        {
            [Preserve]
            get { return Get(key); }
            // Stores a fresh copy made by ToList, so later changes to the caller's list don't
            // reach the stored one.
            [Preserve]
            set { base[key] = value.ToList(); }
        }

        public void Add(T_Key key, T_Value value)
        {
            // For example, Add(k, 1) then Add(k, 2) leaves this[k] holding 1 and 2.
            GetList(key).Add(value);
        }

        public List<T_Value> Get(T_Key key)
        {
            return GetList(key);
        }

        private List<T_Value> GetList(T_Key key)
        {
            List<T_Value> results;
            if (TryGetValue(key, out results))
            {
                return results;

            }
            results = new List<T_Value>();
            // Binds to the base dictionary Add, since a list is not a T_Value; no duplicate key
            // can occur here because TryGetValue just failed.
            Add(key, results);
            return results;
        }
    }
}
