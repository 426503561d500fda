using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class StringToolsTests
    {
        [Fact]
        public void ShortenPathnameDropsTheNamesItCounts()
        {
            Assert.Equal(@"/...\q.txt", StringTools.ShortenPathname("/x/yyyyyyyyyyyy/z/wwwwwwwwww/q.txt", 18));
            Assert.Equal(@"/...\wwwwwwwww\q.txt", StringTools.ShortenPathname("/x/yyyyyyyyyyyyyyyyyyyyyy/zzzzzzzzzzzzzzzzzzzzzz/wwwwwwwww/q.txt", 35));
        }
    }
}
