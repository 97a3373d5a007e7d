using System;
using System.IO;
using System.Reflection;

namespace Solrato.Platform20.Common.LogOn
{
    /// <summary>
    /// The client program the log-on starts: SecurityHandler.CheckExeDoubleClicked passes its exe
    /// name as the first argument, and it lies beside the log-on program.
    /// </summary>
    public static class SecurityHelper
    {
        public static string PathAndFileName =>
            Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), Environment.GetCommandLineArgs()[1]);
    }
}
