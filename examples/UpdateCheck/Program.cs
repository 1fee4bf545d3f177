using System;
using iSAdminCommon.iSSystem;

namespace UpdateCheck
{
    /// <summary>
    /// Example of iSAdminCommon: run in the device's root folder (the one holding C:\admin_inf\...)
    /// with an update package's NoVersionUp, Version.inf, Security.inf and precondition paths.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: UpdateCheck <NoVersionUp> <Version.inf> <Security.inf> <precondition>");
                return 1;
            }

            SystemInformation system = new SystemInformation();
            Console.WriteLine("Precondition: " + system.IsUpdatePrecondition(args[3]));

            string version;
            SystemUpdateCheckResult result = system.IsApplyUpdate(args[0], args[1], args[2], out version);
            Console.WriteLine("Apply: " + result + " (" + version + ")");
            return 0;
        }
    }
}
