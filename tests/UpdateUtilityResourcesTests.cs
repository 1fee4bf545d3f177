/*
 * Checks that a generated resource class loads a string from its embedded resources at run time.
 */
using iSUpdateUtility.Resources;
using Xunit;

namespace Tests
{
    public class UpdateUtilityResourcesTests
    {
        [Fact]
        public void TheResourceClassFindsItsEmbeddedStrings()
        {
            Assert.Equal("01000022", DiffResx_01_15.IDS_CONST_SYSMSG_01000022_CODE);
        }
    }
}
