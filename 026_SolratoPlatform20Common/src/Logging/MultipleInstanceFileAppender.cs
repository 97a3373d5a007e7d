/*
 * A log4net rolling file appender that opens its file only when the process got command-line
 * arguments, and that tolerates a file it cannot open.
 */
using System;
using System.IO;
using log4net.Appender;

namespace Solrato.Platform20.Common.Logging
{
    public class MultipleInstanceFileAppender : RollingFileAppender
    {
        protected override void OpenFile(string fileName, bool append)
        {
            try
            {
                string[] args = Environment.GetCommandLineArgs();
                // The first entry of GetCommandLineArgs is the program itself, so a length of 1
                // means no arguments, and no file is opened.
                if (args.Length == 1)
                {
                    return;
                }
                base.OpenFile(fileName, append);
            }
            catch (IOException)
            {
                // OK, because for different versions we have different log files
                return;
            }
        }
    }
}
