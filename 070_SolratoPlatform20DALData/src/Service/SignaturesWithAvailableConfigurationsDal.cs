/*
 * Holds a Signatures object together with the signature configurations available for it. Both are
 * stored exactly as passed in, with no checks and no copies.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class SignaturesWithAvailableConfigurationsDal
    {
        public Signatures Signatures { get; }
        public IEnumerable<SignatureConfig> AvailableConfigs { get; }

        public SignaturesWithAvailableConfigurationsDal(Signatures signatures, IEnumerable<SignatureConfig> availableConfigs)
        {
            Signatures = signatures;
            AvailableConfigs = availableConfigs;
        }
    }
}
