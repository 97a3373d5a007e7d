/*
 * Maps SignaturesConfig to the SignaturesConfig table with key Id and a required ArtifactType.
 * IsEnabled only gets an explicit column name, and no requirement is set on it.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Mapping of signatures config
    /// </summary>
    public class SignaturesConfigMap : EntityTypeConfiguration<SignaturesConfig>
    {
        public SignaturesConfigMap()
        {
            // Primary Key
            HasKey(t => t.Id);

            // Properties
            Property(t => t.ArtifactType).IsRequired();

            // Table
            ToTable("SignaturesConfig");

            // Properties
            Property(t => t.ArtifactType).HasColumnName("ArtifactType");
            Property(t => t.IsEnabled).HasColumnName("IsEnabled");
        }
    }
}
