/*
 * Tests how ConfigFileHelper builds setting file paths from a special folder, company, product and
 * file name. It covers both the per-user and the common application data folders, with an explicit
 * or a default company. It also checks that a missing user folder is created when asked.
 */
using System;
using System.IO;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class ConfigFileHelperTests
    {
        /// <summary>
        /// The expected paths are built from the same special folders, so the tests hold on any
        /// machine and for any user.
        /// </summary>
        private static readonly string UserFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private static readonly string CommonFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        [Fact]
        public void BuildsFolderCompanyProductFileName()
        {
            // The arguments are file name, product and company, in that order, as the expected
            // paths show.
            var helper = new ConfigFileHelper("app.ini", "Prod", "Co");
            Assert.Equal(Path.Combine(UserFolder, "Co", "Prod", "app.ini"), helper.GetUserAppDataIniFileName(false));
            Assert.Equal(Path.Combine(CommonFolder, "Co", "Prod", "app.ini"), helper.GetCommonAppDataIniFileName(false));
            Assert.Equal(Path.Combine(CommonFolder, "Co", "Prod"), helper.GetCommonAppDataCompanyProductPath());
        }

        [Fact]
        public void DefaultCompanyIsUsedByTwoArgumentConstructorAndStatics()
        {
            var helper = new ConfigFileHelper("app.ini", "Prod");
            // The two-argument constructor and the static methods use the same default company. A
            // file name passed to the method replaces the one given to the constructor.
            Assert.Equal(Path.Combine(UserFolder, "Sample Vendor", "Prod", "other.ini"), helper.GetUserAppDataIniFileName("other.ini", false));
            Assert.Equal(Path.Combine(CommonFolder, "Sample Vendor", "Prod", "app.ini"), ConfigFileHelper.GetCommonAppDataIniFileName("app.ini", "Prod"));
            Assert.Equal(Path.Combine(CommonFolder, "Sample Vendor"), ConfigFileHelper.GetCommonAppDataCompanyPath());
            Assert.Equal(Path.Combine(UserFolder, "Sample Vendor"), ConfigFileHelper.GetSpecialFolderCompanyPath(Environment.SpecialFolder.ApplicationData));
        }

        [Fact]
        public void CreatesTheMissingUserFolder()
        {
            // A new GUID in the product name gives a folder that cannot exist yet.
            var helper = new ConfigFileHelper("app.ini", "Prod " + Guid.NewGuid());
            // With false, only the name is built, so the folder is still missing.
            var folder = Path.GetDirectoryName(helper.GetUserAppDataIniFileName(false));
            Assert.False(Directory.Exists(folder));
            try
            {
                helper.GetUserAppDataIniFileName(true);
                Assert.True(Directory.Exists(folder));
            }
            finally
            {
                // This delete is not recursive, so it throws if any file was left in the folder.
                Directory.Delete(folder);
            }
        }
    }
}
