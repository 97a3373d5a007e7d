using Solrato.Platform20.Common.ProgramData;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    /// <summary>
    /// A file based mapping kept in the current Windows user's own data folder, so every user has
    /// a mapping of their own.
    /// </summary>
    public class PerUserCredentialsMap : FilebasedCredentialsMap
    {
        public PerUserCredentialsMap(string fileName)
            : base(Folders.SolratoUser(fileName))
        {
        }
    }
}
