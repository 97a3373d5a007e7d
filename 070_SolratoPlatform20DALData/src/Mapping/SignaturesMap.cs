/*
 * Maps Signatures, the per-artifact record that Signature rows point to, onto the Signatures
 * table. Its key is Id, and ArtifactId and ArtifactType are required.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Signatures for Artifacts
    /// </summary>
    public class SignaturesMap : EntityTypeConfiguration<Signatures>
    {
        public SignaturesMap()
        {
            // Primary Key
            HasKey(t => t.Id);

            // Properties
            Property(t => t.ArtifactId).IsRequired();
            Property(t => t.ArtifactType).IsRequired();

            // Table
            ToTable("Signatures");

            // Properties
            Property(t => t.ArtifactId).HasColumnName("ArtifactId");
            // ArtifactVersionNumber is the only mapped column not marked required in this map.
            Property(t => t.ArtifactVersionNumber).HasColumnName("ArtifactVersionNumber");
            Property(t => t.ArtifactType).HasColumnName("ArtifactType");
        }
    }    
}
