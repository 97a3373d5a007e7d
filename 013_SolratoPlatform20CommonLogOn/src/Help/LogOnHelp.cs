/*
 * Holds the help page names for the log-on screens and opens a given topic in the log-on help file
 * through HelpManager.
 */
namespace Solrato.Platform20.Common.LogOn.Help
{
    using System;
    using System.IO;
    using Common.Help;

    public static class LogOnHelp
    {
        public const string LogOn = "GUID-2B6E99D7-D4E4-46C0-8A77-BAF80C404B06.html";
        public const string LogOnDatabaseSettings = "GUID-BDCBD833-C392-4A63-96C7-86A046A976CD.html";
        public const string LogOnLicenseSettings = "GUID-4EA91F00-DB67-44CC-BC27-7B31FCF69589.html";

        public static void ShowHelp(string topic)
        {
            // The help file is looked up in a Help folder under the process's current working
            // directory, which need not be the executable's folder.
            var helpManager = new HelpManager(new Uri(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar +
                                                      "Help" + Path.DirectorySeparatorChar +
                                                      "Solrato SW Login.chm"), topic);

            helpManager.ShowHelp();
        }
    }
}
