/*
 * Drives IsApplyUpdate and IsUpdatePrecondition against an installed system named iSX at version
 * 1.2.3, which the constructor writes. The package's Version.inf, Security.inf and NoVersionUp
 * live under pkg. Apply rewrites the package version before each check, so one test walks through
 * several cases in order. The security files are rewritten between steps, and each step's result
 * depends on every file written so far.
 */
using iSAdminCommon.iSSystem;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// IsApplyUpdate and IsUpdatePrecondition against an installed "iSX 1.2.3" with the package's
    /// files in pkg\.
    /// </summary>
    public class UpdateCheckTests : DeviceFolder
    {
        readonly SystemInformation _system = new SystemInformation();

        public UpdateCheckTests()
        {
            Write(iSSystemConst.VersionInfFile, "SYSTEM_NAME=iSX\r\nVERSION=1.2.3\r\n", "Shift_JIS");
        }

        static void Security(string path, string name, string wesName)
        {
            // Each record carries both the ordinary and the WES2009 update name, so a test can
            // tell which one is compared.
            Write(path, "Type:Security\r\nUpdate_Name:" + name + "\r\nUpdate_Name_WES2009:" + wesName + "\r\n");
        }

        SystemUpdateCheckResult Apply(string systemName, string version, out string versionString)
        {
            Write("pkg/Version.inf", "SYSTEM_NAME=" + systemName + "\r\nVERSION=" + version + "\r\n", "Shift_JIS");
            return _system.IsApplyUpdate("pkg/NoVersionUp", "pkg/Version.inf", "pkg/Security.inf", out versionString);
        }

        [Fact]
        public void IsApplyUpdateWantsANewerVersionOrSecurityUpdate()
        {
            string versionString;
            Security(iSSystemConst.SecurityInformationFile, "S01-02", "S01-02");
            Security("pkg/Security.inf", "S01-02", "S01-09");

            // A different system name is rejected even with a newer version.
            Assert.Equal(SystemUpdateCheckResult.SystemNameError, Apply("iSY", "1.2.4", out versionString));

            Assert.Equal(SystemUpdateCheckResult.Ok, Apply("iSX", "1.2.4", out versionString));
            // The version string is system name, package version and package security name,
            // separated by spaces.
            Assert.Equal("iSX 1.2.4 S01-02", versionString);

            // Same version and same security name as installed leaves nothing to apply, but the
            // version string is still filled in.
            Assert.Equal(SystemUpdateCheckResult.AlreadyUpdatedError, Apply("iSX", "1.2.3", out versionString));
            Assert.Equal("iSX 1.2.3 S01-02", versionString);
            // 2.0 counts as newer than 1.2.3 despite having fewer parts.
            Assert.Equal(SystemUpdateCheckResult.Ok, Apply("iSX", "2.0", out versionString));

            Security("pkg/Security.inf", "S01-03", "S01-03");
            // A newer security name alone, S01-03 over S01-02, is enough at the same version.
            Assert.Equal(SystemUpdateCheckResult.Ok, Apply("iSX", "1.2.3", out versionString));
            Assert.Equal("iSX 1.2.3 S01-03", versionString);

            Security("pkg/Security.inf", "S01-01", "S01-01");
            Write("pkg/NoVersionUp", "");
            // With a NoVersionUp file present, even an empty one, the check is Ok despite a
            // different name and an older security name.
            Assert.Equal(SystemUpdateCheckResult.Ok, Apply("iSY", "1.0.0", out versionString));
            // The version string then reports the installed iSX 1.2.3 S01-02 instead of the
            // package.
            Assert.Equal("iSX 1.2.3 S01-02", versionString);
        }

        [Fact]
        public void OnWes2009OnlyTheWesSecurityNameCounts()
        {
            string versionString;
            Security(iSSystemConst.SecurityInformationFile, "S01-02", "S01-02");
            Security("pkg/Security.inf", "S01-01", "S01-05");
            Assert.False(new OSType().IsOsTypeWES2009());
            // Off WES2009, Update_Name S01-01 is compared with the installed S01-02, so the
            // package counts as already applied.
            Assert.Equal(SystemUpdateCheckResult.AlreadyUpdatedError, Apply("iSX", "1.2.3", out versionString));

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(iSSystemConst.KeyNameiScanner))
            {
                // An OsType value of 1 under the scanner key marks the device as WES2009, and
                // DeviceFolder deletes the key afterwards.
                key.SetValue(iSSystemConst.KeyValueNameOsType, 1);
            }

            Assert.True(new OSType().IsOsTypeWES2009());
            Assert.Equal(SystemUpdateCheckResult.Ok, Apply("iSX", "1.2.3", out versionString));
            // Now Update_Name_WES2009, S01-05, is compared and reported.
            Assert.Equal("iSX 1.2.3 S01-05", versionString);
        }

        [Fact]
        public void IsUpdatePreconditionChecksNameVersionAndSecurity()
        {
            // A missing precondition file imposes no condition.
            Assert.Equal(SystemUpdateCheckResult.Ok, _system.IsUpdatePrecondition("pre.inf"));

            Write("pre.inf", "SYSTEM_NAME=iSY\r\n");
            Assert.Equal(SystemUpdateCheckResult.SystemNameError, _system.IsUpdatePrecondition("pre.inf"));

            Write("pre.inf", "SYSTEM_NAME=iSX\r\nVERSION=1.10\r\n");
            // Versions compare part by part as numbers, so 1.10 is above the installed 1.2.3
            // because 10 > 2, and the condition fails.
            Assert.Equal(SystemUpdateCheckResult.PreconditionVersionError, _system.IsUpdatePrecondition("pre.inf"));

            Write("pre.inf", "SYSTEM_NAME=iSX\r\nVERSION=1.2.3\r\nSECURITY=S01-02\r\nMODEL_NAME=M1\r\n");
            Assert.Equal("M1", _system.GetPrecondition("pre.inf").ModelName);
            // No installed security file exists yet, so the required S01-02 is not met, and
            // MODEL_NAME plays no part in the check.
            Assert.Equal(SystemUpdateCheckResult.PreconditionSecurityError, _system.IsUpdatePrecondition("pre.inf"));

            Security(iSSystemConst.SecurityInformationFile, "S01-01", "");
            // An installed S01-01 is older than the required S01-02.
            Assert.Equal(SystemUpdateCheckResult.PreconditionSecurityError, _system.IsUpdatePrecondition("pre.inf"));

            Security(iSSystemConst.SecurityInformationFile, "S01-02", "");
            // An installed security name equal to the required one meets the condition.
            Assert.Equal(SystemUpdateCheckResult.Ok, _system.IsUpdatePrecondition("pre.inf"));
        }
    }
}
