using System;
using iSAdminCommon.iSSystem;
using Xunit;

namespace Tests
{
    public class SystemInformationTests : DeviceFolder
    {
        readonly SystemInformation _system = new SystemInformation();

        [Fact]
        public void GetSystemVersionReadsTheShiftJisVersionFile()
        {
            Write("version.inf", "SYSTEM_NAME=スキャナ管理システムABC\r\nVERSION=1.2.3\r\nDATE=01/02/2020\r\nUPDATE=12/31/2021\r\n", "Shift_JIS");

            iSSystemVersion version = _system.GetSystemVersion("version.inf");

            Assert.Equal("スキャナ管理システム", version.SystemName);
            Assert.Equal("1.2.3", version.Version);
            Assert.Equal("01/02/2020", version.Date);
            Assert.Equal("12/31/2021", version.Update);
            Assert.Equal(new DateTime(2021, 12, 31), version.UpdateDateTime);
            Assert.Null(_system.GetSystemVersion("missing.inf"));
        }
    }
}
