/*
 * Tests IniFileSection without a handler: typed setters and getters round-trip, keys ignore case,
 * values that do not parse fall back to the default, and Add, Remove and HasKey behave as
 * expected.
 */
using System;
using System.Globalization;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class IniFileSectionTests
    {
        private readonly IniFileSection section = new IniFileSection("Main", null);

        [Fact]
        public void TypedValuesRoundTrip()
        {
            var time = new DateTime(2026, 12, 18, 10, 30, 15);
            section.SetInt("Int", -42);
            section.SetDouble("Double", 0.25);
            section.SetBool("Bool", true);
            section.SetDateTime("Time", time);

            // The value is read back under the key int, which shows that keys ignore case.
            Assert.Equal(-42, section.GetInt("int", 0));
            Assert.Equal(0.25, section.GetDouble("Double", 0));
            Assert.True(section.GetBool("Bool", false));
            Assert.Equal(time, section.GetDateTime("Time", DateTime.MinValue));
        }

        [Fact]
        public void FallbacksAndDefaults()
        {
            // In the invariant culture the comma in 3,5 is not the decimal separator, yet
            // GetDouble still returns 3.5.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            section.Add("Comma", new IniFileKeyValue("3,5", "User"));
            section.Add("One", new IniFileKeyValue("1", "User"));
            section.Add("Zero", new IniFileKeyValue("0", "User"));
            section.Add("Word", new IniFileKeyValue("abc", "User"));

            Assert.Equal(3.5, section.GetDouble("Comma", 0));
            // Besides true and false, GetBool reads 1 and 0 as booleans.
            Assert.True(section.GetBool("One", false));
            Assert.False(section.GetBool("Zero", true));
            // A value that does not parse gives the default, not zero.
            Assert.Equal(1.5, section.GetDouble("Word", 1.5));
            Assert.Equal(9, section.GetInt("Missing", 9));
            // The indexer returns null for a missing key and does not throw.
            Assert.Null(section["Missing"]);
        }

        [Fact]
        public void AddRemoveAndHasKey()
        {
            section.Add("Port", new IniFileKeyValue("80", "User"));
            // PORT clashes with Port because keys ignore case, and Add does not overwrite the
            // existing key.
            Assert.Throws<ArgumentException>(() => section.Add("PORT", new IniFileKeyValue("81", "User")));
            Assert.True(section.HasKey("port"));

            section.Remove("Port");
            Assert.False(section.HasKey("Port"));
        }
    }
}
