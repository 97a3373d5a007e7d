using Solrato.Platform20.Common.Windows;
using System.IO;
using System.Security.AccessControl;

namespace Solrato.Platform20.Common.IO
{
    public static class FilePermissions
    {
        /// <summary>
        /// Adds a file system access rule to the directory for a given user
        /// </summary>
        /// <param name="username">The user to give the rule to</param>
        /// <param name="directory">The drectory that the file system access rule should apply to</param>
        /// <param name="rights">The rights to give the user</param>
        /// <param name="inherit">Do children inherit the settings of the directory</param>
        public static void AddPermissionToDirectory(WindowsUsername username, string directory, FileSystemRights rights, bool inherit = true)
        {
            DirectoryInfo dInfo = new DirectoryInfo(directory);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // With inherit set, the rule applies to this folder and to its child files
            // and folders.
            if (inherit)
            {
                dSecurity.AddAccessRule(new FileSystemAccessRule(username.DomainAndUsername,
                                                                 rights,
                                                                 InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                                 PropagationFlags.None,
                                                                 AccessControlType.Allow));
            }
            else
            {
                // Without inheritance the rule covers only this folder.
                dSecurity.AddAccessRule(new FileSystemAccessRule(username.DomainAndUsername,
                                                                 rights,
                                                                 InheritanceFlags.None,
                                                                 PropagationFlags.NoPropagateInherit,
                                                                 AccessControlType.Allow));
            }
            // Nothing changes on disk until the modified security is written back here.
            dInfo.SetAccessControl(dSecurity);
        }

        /// <summary>
        /// Get the security settings for a windows folder. This may prove usefull when reapplying them
        /// </summary>
        /// <param name="username">The user to get the settings for</param>
        /// <param name="directory">The directory in question</param>
        /// <returns>The security settings</returns>
        public static DirectorySecurity GetSecuritySettings(WindowsUsername username, string directory)
        {
            DirectoryInfo dInfo = new DirectoryInfo(directory);
            return dInfo.GetAccessControl();
        }

        /// <summary>
        /// Provides a user with read only acess to a directory
        /// </summary>
        /// <param name="username">User who needs acess to folder</param>
        /// <param name="directory">Folder that user needs acess to</param>
        public static void AllowNavigatingToFolder(WindowsUsername username, string directory)
        {
            DirectoryInfo dInfo = new DirectoryInfo(directory);
            // Stops at the root because the root's FullName equals the path of its own Root.
            while (dInfo != null && dInfo.Root.FullName != dInfo.FullName)
            {
                AddPermissionToDirectory(username, dInfo.FullName, FileSystemRights.ReadData, false);
                dInfo = dInfo.Parent;
            }
        }
    }
}
