using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class BiDirectionalDictionaryTests
    {
        [Fact]
        public void IndexersDropTheEntryTheyOverwrite()
        {
            var d = new BiDirectionalDictionary<int, string>();
            d[1] = "a";
            d[1] = "b";
            Assert.False(d.ContainsValue("a"));
            d.Add(2, "a");
            Assert.Equal(2, d["a"]);

            d["c"] = 3;
            d["d"] = 3;
            Assert.False(d.ContainsValue("c"));
            Assert.Equal("d", d[3]);
            Assert.Equal(3, d.Count);
        }
    }
}
