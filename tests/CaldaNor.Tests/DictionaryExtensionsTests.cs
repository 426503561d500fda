/*
 * Checks that GetDeepClone copies each value instead of sharing it, and keeps the comparer of the
 * source dictionary.
 */
using System;
using System.Collections.Generic;
using CaldaNor.Extensions;
using Xunit;

namespace CaldaNor.Tests
{
    public class DictionaryExtensionsTests
    {
        [Fact]
        public void DeepCloneCopiesValuesAndKeepsComparer()
        {
            var original = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase) { { "a", new[] { 1, 2 } } };
            var clone = original.GetDeepClone();

            // Looking up A finds a, which shows the case-insensitive comparer was carried over.
            Assert.Equal(new[] { 1, 2 }, clone["A"]);
            // The arrays hold the same items but are different objects.
            Assert.NotSame(original["a"], clone["a"]);
            Assert.Same(original.Comparer, clone.Comparer);
        }
    }
}
