/*
 * Holds an unchangeable pair: the identity name, which serves as the lookup key, and the full
 * name.
 */
namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures
{
    public class SignatureUser
    {
        public string IdentityName { get; }
        public string FullName { get; }

        public SignatureUser(string identityName, string fullName)
        {
            IdentityName = identityName;
            FullName = fullName;
        }
    }
}
