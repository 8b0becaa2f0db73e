/*
 * Tests the collection and text helpers: ListStack, Listionary, Lang.Pluralize and the enumerable
 * extensions. Assert is aliased to xUnit's because Dorlezo.Util declares its own Assert class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlezo.Util;
using Dorlezo.Util.Extensions;
using Xunit;
using Assert = Xunit.Assert;

namespace Dorlezo.Tests
{
    public class UtilTests
    {
        [Fact]
        public void ListStack_pops_the_last_pushed()
        {
            var stack = new ListStack<int>();
            // Popping an empty stack throws rather than returning a default.
            Assert.Throws<ArgumentOutOfRangeException>(() => stack.Pop());
            stack.Push(1);
            stack.Push(2);
            Assert.Equal(2, stack.Peek());
            Assert.Equal(2, stack.Pop());
            // Bottom is the first value pushed, which is left after the pop.
            Assert.Equal(1, stack.Bottom);
            Assert.Equal(1, stack.Count);
        }

        [Fact]
        public void Listionary_keeps_a_list_for_each_key()
        {
            var listionary = new Listionary<string, int>();
            // Reading a missing key gives an empty list and adds the key.
            Assert.Empty(listionary["missing"]);
            Assert.True(listionary.ContainsKey("missing"));

            listionary.Add("a", 1);
            listionary.Add("a", 2);
            Assert.Equal(new[] { 1, 2 }, listionary["a"]);

            var list = new List<int> { 3 };
            listionary["b"] = list;
            list.Add(4);
            // The setter keeps a copy: the 4 added to the original list afterwards does not
            // appear.
            Assert.Equal(new[] { 3 }, listionary.Get("b"));
        }

        [Fact]
        public void Pluralize_follows_the_endings()
        {
            Assert.Equal("box", Lang.Pluralize("box", 1));
            Assert.Equal("boxes", Lang.Pluralize("box", 2));
            // The ending check ignores case while the suffix is lower case, and a count of 0 takes
            // the plural.
            Assert.Equal("CHURCHes", Lang.Pluralize("CHURCH", 0));
            // A count of -1 also takes the plural, and a final y becomes ies.
            Assert.Equal("cities", Lang.Pluralize("city", -1));
            Assert.Equal("heros", Lang.Pluralize("hero", 3));
        }

        [Fact]
        public void Enumerable_extensions_handle_empty_and_edge_cases()
        {
            var words = new[] { "bb", "a", "c" };
            Assert.Equal(1, words.FindIndex(w => w.Length == 1));
            Assert.Equal(-1, words.FindIndex(w => w.Length == 3));
            Assert.Throws<ArgumentNullException>(() => words.FindIndex(null));
            Assert.Equal("a", words.MinBy(w => w.Length));
            // An empty sequence gives null rather than throwing.
            Assert.Null(new string[0].MinBy(w => w.Length));
            // Zip here appends one element to the end.
            Assert.Equal(new[] { "bb", "a", "c", "d" }, words.Zip("d"));

            var seen = new List<string>();
            words.ForEach(seen.Add);
            Assert.Equal(words, seen);
            Assert.Throws<ArgumentNullException>(() => words.ForEach(null));

            Assert.Contains(words.Random(), words);
            Assert.Null(new string[0].Random());
            // With bb and a weighted 0, c is the only possible pick.
            Assert.Equal("c", words.RandomByWeight(w => w == "c" ? 1 : 0));
            Assert.Null(Enumerable.Empty<string>().RandomByWeight(w => 1));
        }
    }
}
