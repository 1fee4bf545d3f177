/*
 * Schedules the single command-line path for deletion at next reboot and reports the outcome
 * through the exit code.
 */
using System;
using System.Runtime.InteropServices;

namespace NSRemove
{
    class Program
    {
        public const int MOVEFILE_REPLACE_EXISTING = 0x1;
        public const int MOVEFILE_COPY_ALLOWED = 0x2;
        public const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;
        public const int MOVEFILE_WRITE_THROUGH = 0x8;

        [DllImport("Kernel32.dll")]
        public static extern bool MoveFileEx(string oldfile, string newfile, int num);

        static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Environment.ExitCode = 1;
                return;
            }

            // A null target with the delay flag makes Windows delete the file at reboot instead of
            // moving it now.
            if (MoveFileEx(args[0], null, MOVEFILE_DELAY_UNTIL_REBOOT))
            {
                Environment.ExitCode = 0;
            }
            else
            {
                // Code 2 separates a refused request from the usage error, code 1.
                Environment.ExitCode = 2;
            }
        }
    }
}
