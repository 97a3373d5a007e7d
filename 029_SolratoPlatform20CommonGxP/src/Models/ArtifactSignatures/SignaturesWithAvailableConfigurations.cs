/*
 * Pairs a signatures model with the signature configurations available for it, as built by
 * ActiveSignatures. Both values are stored exactly as given, so AvailableConfigs may be a lazy
 * sequence that is evaluated each time it is read.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures
{
    public class SignaturesWithAvailableConfigurations
    {
        public SignaturesModelBase Signatures { get; }
        public IEnumerable<SignatureConfigModelBase> AvailableConfigs { get; }

        public SignaturesWithAvailableConfigurations(SignaturesModelBase signatures, IEnumerable<SignatureConfigModelBase> availableConfigs)
        {
            Signatures = signatures;
            AvailableConfigs = availableConfigs;
        }
    }
}
