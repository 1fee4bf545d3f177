/*
 * Checks SystemInformation's readers and writers of the device files against content written into
 * the per-test folder: the Shift_JIS version file, security and option records, the RAS file and
 * the scanner registry keys. Record files hold Key:Value lines, and a blank line separates
 * records. The tests pin down which record is taken, how lists are filtered and sorted, how a
 * description is picked by LCID and that rewriting a record keeps its fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using iSAdminCommon.iSSystem;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class SystemInformationTests : DeviceFolder
    {
        /// <summary>
        /// UpdateOptionStatusRewritesTheRecordsOwnFile relies on the parameterless
        /// GetOptionInformations reading this same folder.
        /// </summary>
        const string Options = @"c:\admin_inf\Options";

        readonly SystemInformation _system = new SystemInformation();

        static string[] Names(IEnumerable<iSUpdateInformation> infos)
        {
            return infos.Select(info => info.UpdateName).ToArray();
        }

        [Fact]
        public void GetSystemVersionReadsTheShiftJisVersionFile()
        {
            Write("version.inf", "SYSTEM_NAME=スキャナ管理システムABC\r\nVERSION=1.2.3\r\nDATE=01/02/2020\r\nUPDATE=12/31/2021\r\n", "Shift_JIS");

            iSSystemVersion version = _system.GetSystemVersion("version.inf");

            // The expected name drops the trailing ABC, and the Japanese part matches only if the
            // file is decoded as Shift_JIS.
            Assert.Equal("スキャナ管理システム", version.SystemName);
            Assert.Equal("1.2.3", version.Version);
            Assert.Equal("01/02/2020", version.Date);
            Assert.Equal("12/31/2021", version.Update);
            // UPDATE, 12/31/2021, is read as month/day/year into UpdateDateTime.
            Assert.Equal(new DateTime(2021, 12, 31), version.UpdateDateTime);
            // A missing file gives null, not an empty version.
            Assert.Null(_system.GetSystemVersion("missing.inf"));
        }

        [Fact]
        public void GetSecurityInformationTakesTheFirstRecordOrAnEmptyOne()
        {
            Write("Security.inf", "Type:Security\r\nUpdate_Name:S01-02\r\n\r\nType:Security\r\nUpdate_Name:S09-09\r\n");

            // Only the first of the two records is returned.
            Assert.Equal("S01-02", _system.GetSecurityInformation("Security.inf").UpdateName);

            // A missing file gives an empty Security record rather than null.
            iSUpdateInformation none = _system.GetSecurityInformation("missing.inf");
            Assert.Equal(UpdateType.Security, none.Type);
            Assert.Equal("", none.UpdateName);
        }

        [Fact]
        public void GetSecurityInformationsListsTheUpdateHistoryNewestFirst()
        {
            Write(Path.Combine(iSSystemConst.SecurityInformationFolder, "1.inf"), "Type:Security\r\nUpdate_Name:S01-01\r\nUpdate_DateTime:2020/01/01 00:00:00\r\n");
            Write(Path.Combine(iSSystemConst.SecurityInformationFolder, "2.inf"), "Type:Security\r\nUpdate_Name:S01-02\r\nUpdate_DateTime:2021/01/01 00:00:00\r\n");

            // Files are ordered by Update_DateTime, newest first, not by file name.
            Assert.Equal(new[] { "S01-02", "S01-01" }, Names(_system.GetSecurityInformations()));
        }

        [Fact]
        public void OptionListsFilterSortAndReadEveryRecord()
        {
            Write(Path.Combine(Options, "bc.inf"),
                "Type:Option\r\nOption:on\r\nUpdate_Name:B\r\nUpdate_DateTime:2021/05/01 10:00:00\r\n" +
                "Update_Description:Scan to folder\r\nUpdate_Description:1041:時刻 10:00 から\r\n" +
                "\r\n" +
                "Type:Option\r\nOption:OFF\r\nUpdate_Name:C\r\nUpdate_DateTime:2021/05/01 10:00:00\r\n");
            Write(Path.Combine(Options, "a.inf"), "Type:Option\r\nOption:ON\r\nUpdate_Name:A\r\nUpdate_DateTime:2021/05/01 10:00:00\r\n");
            Write(Path.Combine(Options, "s.inf"), "Type:security\r\nUpdate_Name:S01-01\r\nUpdate_DateTime:2022/01/01 00:00:00\r\n");

            // The filtered list drops C, whose Option is OFF, and keeps B, whose "on" counts as
            // enabled. It also keeps s.inf's record, even though its Type is written in lower
            // case. Order is newest first: S01-01 from 2022 leads, and at the tie B precedes A.
            Assert.Equal(new[] { "S01-01", "B", "A" }, Names(_system.GetOptionInformations(Options)));

            List<iSUpdateInformation> all = _system.GetAllOptionInformations();
            // The full list keeps the disabled C too, and both records of bc.inf are read.
            Assert.Equal(new[] { "S01-01", "C", "B", "A" }, Names(all));
            _system.AscendingNameSortUpdateInformation(all);
            // The sort works in place and still leaves the security record ahead of the options,
            // which follow as A, B, C.
            Assert.Equal(new[] { "S01-01", "A", "B", "C" }, Names(all));

            iSUpdateInformation b = all[2];
            // A description without an LCID prefix answers for 1033. The 1041 line keeps the colon
            // in 10:00 after its LCID prefix.
            Assert.Equal("Scan to folder", b.GetUpdateDescription("1033"));
            Assert.Equal("時刻 10:00 から", b.GetUpdateDescription("1041"));
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
                // UpdateDescription follows the thread's UI culture: ja-JP picks the 1041 text.
                Assert.Equal("時刻 10:00 から", b.UpdateDescription);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                // de-DE has no entry of its own and gets the text stored without an LCID.
                Assert.Equal("Scan to folder", b.UpdateDescription);
            }
            finally
            {
                // Restore the culture so the change does not leak into later tests.
                Thread.CurrentThread.CurrentUICulture = culture;
            }

            // A repeated LCID makes the file unreadable, which empties the whole list.
            Write(Path.Combine(Options, "z.inf"), "Type:Option\r\nUpdate_Description:x\r\nUpdate_Description:1033:y\r\n");
            // The explicit-folder overload reads the same files as the parameterless call above.
            Assert.Empty(_system.GetAllOptionInformations(Options));
        }

        [Fact]
        public void GetOptionStatusAndGetOptionInformationReadOneFile()
        {
            Write(iSSystemConst.OptionInformationFile, "Type:Option\r\nOption:ON\r\nUpdate_Name:A\r\n\r\nType:Option\r\nUpdate_Name:B\r\n");
            Write("one.inf", "Type:Option\r\nUpdate_Name:C\r\n");

            List<iSUpdateInformation> status = _system.GetOptionStatus();
            // Every record of the single status file is listed, in file order.
            Assert.Equal(new[] { "A", "B" }, Names(status));
            // A record with no Option line counts as disabled.
            Assert.Equal(new[] { true, false }, status.Select(info => info.IsOptionEnabled));

            // A file holding more than one record gives null, and a single-record file gives its
            // record.
            Assert.Null(_system.GetOptionInformation(iSSystemConst.OptionInformationFile));
            Assert.Equal("C", _system.GetOptionInformation("one.inf").UpdateName);
        }

        [Fact]
        public void UpdateOptionStatusRewritesTheRecordsOwnFile()
        {
            string file = Path.Combine(Options, "a.inf");
            Write(file, "File_Name:C:\\Aries\\a.exe\r\nType:Option\r\nOption:ON\r\nUpdate_Name:A\r\nUpdate_DateTime:2020/01/01 00:00:00\r\nUpdate_Description:text\r\nUpdate_Description:1041:テキスト\r\n");
            iSUpdateInformation info = _system.GetOptionInformations()[0];
            DateTime time = new DateTime(2024, 3, 4, 5, 6, 7);

            // The record is rewritten into the file it came from, with the new apply time.
            Assert.True(_system.UpdateOptionStatus(info, time));

            iSUpdateInformation read = _system.GetOptionInformation(file);
            // The backslashed File_Name survives the rewrite.
            Assert.Equal(@"C:\Aries\a.exe", read.FileName);
            Assert.Equal("A", read.UpdateName);
            Assert.Equal(UpdateType.Option, read.Type);
            Assert.True(read.IsOptionEnabled);
            // Both descriptions, with and without an LCID, must read back unchanged.
            Assert.Equal(info.UpdateDescriptions, read.UpdateDescriptions);
            Assert.Equal(time, read.ApplyDateTime);
            // The apply time is written as year/month/day and 24-hour time, so 4 March 2024
            // 05:06:07 reads back as 2024/03/04 05:06:07.
            Assert.Equal("2024/03/04 05:06:07", read.ApplyDate);
        }

        [Fact]
        public void UpdateSecurityStatusKeepsAColonInTheDescription()
        {
            Write("Security.inf", "Type:Security\r\nUpdate_Name_WES2009:S01-02\r\nUpdate_Description:1033:From 10:00\r\n");

            // The record read from Security.inf is written to a new file, then read back.
            Assert.True(UpdateInformation.UpdateSecurityStatus("new.inf", _system.GetSecurityInformation("Security.inf")));

            // The description's own colon, in 10:00, must survive both the write and the reread.
            Assert.Equal("From 10:00", _system.GetSecurityInformation("new.inf").GetUpdateDescription("1033"));
        }

        [Fact]
        public void GetRasInformationReadsTheRunningTimes()
        {
            // Before the RAS file exists, every time is empty.
            Assert.Equal("", _system.GetRasInformation().TotalRunningTime);

            Write(iSSystemConst.RasFile, "TOTAL_RUNNING_TIME=1234.56\r\nDISK_RUNNING_TIME=789.01\r\nLCD_RUNNING_TIME=42.00\r\n", "Shift_JIS");

            iSRasInformation ras = _system.GetRasInformation();
            Assert.Equal("1234.56", ras.TotalRunningTime);
            Assert.Equal("789.01", ras.DiskRunningTime);
            Assert.Equal("42.00", ras.LCDRunningTime);
        }

        [Fact]
        public void GetScannerInformationsListsAllOrThoseWhoseKeyOpens()
        {
            // Only FlatBed_fi5015C gets a key, and ADF has none.
            Registry.CurrentUser.CreateSubKey(iSSystemConst.KeyNameiScanner + @"\" + iSScannerType.FlatBed_fi5015C).Close();

            // Passing false lists only the scanners whose key opens.
            ScannerInformation open = Assert.Single(_system.GetScannerInformations(false));
            Assert.True(open.IsOpenKey);
            // The default call lists every type, ADF first.
            Assert.Equal(new[] { false, true }, _system.GetScannerInformations().Select(info => info.IsOpenKey));
        }
    }
}
