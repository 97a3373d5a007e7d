/*
 * Defines the two outcomes a signer can record, and the contract for putting a signature on an
 * artifact. The decision values carry Description attributes holding resource keys, and
 * ISignaturesApplier pairs a check of whether signing is allowed with recording a decision and
 * comment under a signature configuration.
 */
using System.ComponentModel;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using SignatureConfigModelBase = Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration.SignatureConfigModelBase;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels
{
    /// <summary>
    /// Decision is translatable. String can be obtained by calling GetEnumDescription(decision) from CommonMethods.
    /// </summary>
    public enum SignatureDecision
    {
        /// <summary>
        /// The member is named Accepted, but its resource key is IDS_Approved, so the shown text
        /// follows the key.
        /// </summary>
        [Description("IDS_Approved")]
        Accepted,
        [Description("IDS_Rejected")]
        Rejected
    }
    
    public interface ISignaturesApplier
    {
        void ApplySignature(ArtifactWithSignaturesModel artifactWithSignatures, SignatureConfigModelBase signatureConfig, SignatureDecision decision, string comment);
        bool IsSigningAuthorized(ArtifactWithSignaturesModel artifactWithSignatures);
    }
}
