/*
 * For one artifact type, turns signing on or off and holds the configured signature entries,
 * starting with an empty list.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class SignaturesConfig
    {
        public SignaturesConfig()
        {
            SignatureConfigs = new List<SignatureConfig>();
        }

        public Guid Id { get; set; }
        public ArtifactType ArtifactType { get; set; }
        public bool IsEnabled { get; set; }
        public virtual ICollection<SignatureConfig> SignatureConfigs { get; set; }
    }
}
