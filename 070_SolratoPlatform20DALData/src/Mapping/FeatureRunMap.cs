/*
 * Maps FeatureRun rows, each pairing a run with one Value, to the FEATURERUN table.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;
    using Entity.Models;

    public class FeatureRunMap : EntityTypeConfiguration<FeatureRun>
    {
        public FeatureRunMap()
        {
            // Primary Key
            HasKey(f => new {f.RunId, f.Value});

            // Table & Column Mappings
            ToTable("FEATURERUN");

            Property(t => t.RunId).HasColumnName("RUNID");
            Property(t => t.Value).HasColumnName("VALUE");

            // Relationships

            HasRequired(t => t.Run)
                .WithMany(t => t.Features)
                .HasForeignKey(t => t.RunId);
        }
    }
}
