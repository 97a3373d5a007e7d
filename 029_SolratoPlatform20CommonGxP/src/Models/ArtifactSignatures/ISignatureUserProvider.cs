/*
 * Translates users both ways between the DAL SolratoUser entity and the SignatureUser model, for
 * use by the mappers.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures
{
    public interface ISignatureUserProvider
    {
        SolratoUser GetSolratoUser(SignatureUser signatureUser);
        SignatureUser GetSignatureUser(SolratoUser solratoUser);
    }
}
