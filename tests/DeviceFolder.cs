using System;
using System.IO;
using System.Text;
using iSAdminCommon.iSSystem;
using Microsoft.Win32;
using Xunit;

// The tests change the working directory and the registry: none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs each test in a new temporary working directory, the stand-in for the device's drive:
    /// under Mono the fixed C:\admin_inf\... paths are plain names in it. Removes the scanner
    /// registry key that a test sets.
    /// </summary>
    public abstract class DeviceFolder : IDisposable
    {
        readonly string _previous = Environment.CurrentDirectory;

        protected readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected DeviceFolder()
        {
            Directory.CreateDirectory(Root);
            Environment.CurrentDirectory = Root;
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(iSSystemConst.KeyNameiScanner, false);
            Environment.CurrentDirectory = _previous;
            Directory.Delete(Root, true);
        }

        protected static void Write(string path, string text, string encoding = "UTF-8")
        {
            string folder = Path.GetDirectoryName(path);
            if (folder != "") { Directory.CreateDirectory(folder); }
            File.WriteAllText(path, text, Encoding.GetEncoding(encoding));
        }
    }
}
