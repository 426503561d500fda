/*
 * Tests BiDirectionalDictionary, whose keys and values are looked up both ways. The tests cover
 * lookups by key and by value, removal through either side, rejection of duplicate keys or values,
 * and indexer writes that drop the old pairing. Each test starts from the pairs 1 with a and 2
 * with b.
 */
using System;
using System.Collections.Generic;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class BiDirectionalDictionaryTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts from these same
        /// two pairs.
        /// </summary>
        private readonly BiDirectionalDictionary<int, string> d = new BiDirectionalDictionary<int, string> { { 1, "a" }, { 2, "b" } };

        [Fact]
        public void LooksUpBothWays()
        {
            Assert.Equal("a", d[1]);
            Assert.Equal(2, d["b"]);
            Assert.True(d.TryGetValue(2, out var value));
            Assert.Equal("b", value);
            Assert.True(d.TryGetKey("a", out var key));
            Assert.Equal(1, key);
            Assert.False(d.TryGetKey("z", out _));
        }

        [Fact]
        public void RemoveDropsBothSides()
        {
            // Key 1 and value b both exist but are not paired with each other, so nothing is
            // removed.
            Assert.False(d.Remove(new KeyValuePair<int, string>(1, "b")));
            Assert.True(d.ContainsKey(1) && d.ContainsValue("b"));
            Assert.True(d.Remove(1));
            Assert.True(d.Remove("b"));
            Assert.False(d.ContainsValue("a") || d.ContainsKey(2));
            Assert.Empty(d);
            // The explicit IDictionary Remove runs on the now empty dictionary and reports false.
            Assert.False(((IDictionary<int, string>)d).Remove(1));
            Assert.False(d.Remove("z"));
        }

        [Fact]
        public void RejectsDuplicatesAndSameTypes()
        {
            Assert.Throws<ArgumentException>(() => d.Add(1, "c"));
            Assert.Throws<ArgumentException>(() => d.Add(3, "a"));
            Assert.Equal(2, d.Count);
            // If key and value share a type, the two indexers could not be told apart, and the
            // constructor throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => new BiDirectionalDictionary<string, string>());
        }

        [Fact]
        public void IndexersDropTheEntryTheyOverwrite()
        {
            // Setting key 1 to x drops the old value a, which frees a for Add(3, a).
            d[1] = "x";
            Assert.False(d.ContainsValue("a"));
            d.Add(3, "a");
            Assert.Equal(3, d["a"]);

            // Writing by value gives key 2 the value y and drops b. That leaves 1 with x, 2 with y
            // and 3 with a, so Count is 3.
            d["y"] = 2;
            Assert.False(d.ContainsValue("b"));
            Assert.Equal("y", d[2]);
            Assert.Equal(3, d.Count);
        }
    }
}
