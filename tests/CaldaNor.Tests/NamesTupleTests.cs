/*
 * Checks that NamesTuple.Filename follows Name, with each slash replaced by an underscore, also
 * after Name is changed.
 */
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class NamesTupleTests
    {
        [Fact]
        public void FilenameFollowsName()
        {
            var names = new NamesTuple("a/b");
            Assert.Equal("a_b", names.Filename);

            names.Name = "c/d/e";
            Assert.Equal("c_d_e", names.Filename);
        }
    }
}
