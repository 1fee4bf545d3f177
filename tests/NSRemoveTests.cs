/*
 * Runs the built NSRemove.exe as a child mono process and checks its exit codes and the pending
 * list it leaves. Run finds the executable beside the test output and preloads libkernel32.so
 * through LD_PRELOAD. It also names a pending file through KERNEL32_PENDING_FILE, so a
 * delete-at-restart request turns into lines in pending.txt under the test root.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the built NSRemove.exe under mono with the kernel32 stand-in preloaded and its pending
    /// list pointed at a temporary file.
    /// </summary>
    public class NSRemoveTests : DeviceFolder
    {
        string PendingList
        {
            get { return Path.Combine(Root, "pending.txt"); }
        }

        int Run(string arguments)
        {
            // tests/bin/<Configuration>/net48 -> NSRemove/bin/<Configuration>/net48
            DirectoryInfo output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // With base directory tests/bin/Debug/net48, output.Name is net48 and
            // output.Parent.Name is Debug, and four parents up is the repository folder, giving
            // NSRemove/bin/Debug/net48.
            string folder = Path.Combine(output.Parent.Parent.Parent.Parent.FullName, "NSRemove", "bin", output.Parent.Name, output.Name);

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "NSRemove.exe") + "\" " + arguments);
            start.UseShellExecute = false;
            start.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(folder, "libkernel32.so");
            start.EnvironmentVariables["KERNEL32_PENDING_FILE"] = PendingList;
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void SchedulesTheFileForDeleteAtRestart()
        {
            string file = Path.Combine(Root, "old.dll");
            File.WriteAllText(file, "x");

            Assert.Equal(0, Run("\"" + file + "\""));

            // The file stays in place; it is only scheduled for deletion.
            Assert.True(File.Exists(file));
            // The pending list holds the path followed by an empty line.
            Assert.Equal(new[] { file, "" }, File.ReadAllLines(PendingList));
        }

        [Fact]
        public void WrongArgumentsExit1AndAMissingFileExits2()
        {
            File.WriteAllText("a", "x");

            Assert.Equal(1, Run(""));
            Assert.Equal(1, Run("a a"));
            // Usage errors must not create the pending list.
            Assert.False(File.Exists(PendingList));

            Assert.Equal(2, Run("\"" + Path.Combine(Root, "missing.dll") + "\""));
            Assert.False(File.Exists(PendingList));
        }
    }
}
