using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class AssemblyAttributesTests
    {
        [Fact]
        public void ReadsTheProjectsAttributes()
        {
            Assert.Equal("CaldaNor", AssemblyAttributes.Title);
            // Version is compared as its dotted four-part string.
            Assert.Equal("1.0.0.0", AssemblyAttributes.Version);
            Assert.Equal("Settings files, buffers for live signals and string helpers.", AssemblyAttributes.Description);
            Assert.Equal("CaldaNor", AssemblyAttributes.Product);
            Assert.Equal("Copyright © Sample Vendor", AssemblyAttributes.Copyright);
            Assert.Equal("Sample Vendor", AssemblyAttributes.Company);
        }
    }
}
