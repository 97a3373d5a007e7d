/*
 * Emulates role claims from a text config file instead of a database. On first read of
 * ConfigKeyValues it makes sure the folder and file exist, writing every entry of AvailableRoles
 * with the value "true". It then loads the key/value pairs once into a static dictionary that all
 * instances share. The roles returned are those from AvailableRoles whose stored value is exactly
 * "true", in AvailableRoles order.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Authentication;
    using ConfigTextFile;
    using ProgramData;

    public class ClaimsEmulator : IClaimsEmulator
    {
        private const string ClaimsEmulatorConfigFileName = "ClaimsEmulatorConfig.txt";

        private static readonly string ClaimsEmulatorConfigFileFullPath = Folders.Solrato(ClaimsEmulatorConfigFileName);

        //roles with flags <role, flag>
        private static Dictionary<string, string> _configurationKeyValues;

        /// <summary>
        /// A new list is built on each access, so a caller changing it affects nobody else.
        /// </summary>
        public IList<string> AvailableRoles =>
        new List<string>
        {
            Role.BelvitraAdministrator,
            Role.BelvitraDeveloper,
            Role.BelvitraUser,
            Role.SolratoUserCreateMoveRenameDelete,
            Role.SolratoUserCreateMoveRename,
            Role.SolratoUserCreate
        };

        private void CreateConfigFile()
        {
            if (!Directory.Exists(Folders.Solrato()))
            {
                Directory.CreateDirectory(Folders.Solrato());
            }

            // An existing file is never overwritten, so user edits to the role flags survive.
            if (!File.Exists(ClaimsEmulatorConfigFileFullPath))
            {
                var emulatorConfigurationKeyValues = new Dictionary<string, string>();

                foreach (var role in AvailableRoles)
                {
                    emulatorConfigurationKeyValues[role] = "true";
                }

                ConfigTextFileHandler.WriteConfigurationKeyValues(emulatorConfigurationKeyValues, ClaimsEmulatorConfigFileFullPath);
            }
        }

        public IList<string> ConfigKeyValues
        {
            get
            {
                if (!File.Exists(ClaimsEmulatorConfigFileFullPath))
                {
                    CreateConfigFile();
                }

                if (_configurationKeyValues == null)
                {
                    _configurationKeyValues = ConfigTextFileHandler.GetConfigurationKeyValues(ClaimsEmulatorConfigFileFullPath);
                }

                // string.Equals is ordinal and case-sensitive, so "True" disables a role, and
                // roles missing from the file count as disabled. For example, with SolratoGxPuser
                // mapped to "true" and SolratoUsersCreate to "false", only SolratoGxPuser is
                // returned. Keys that are not in AvailableRoles are ignored.
                return AvailableRoles.Where(role => _configurationKeyValues.ContainsKey(role) && _configurationKeyValues[role].Equals("true")).ToList();
            }
        }
    }
}
