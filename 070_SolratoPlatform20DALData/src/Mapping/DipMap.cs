/*
 * Maps Dip to the DIP table, requiring Normalized and DiodeRow values, and ties each dip to one
 * DetectorRead and, optionally, to a Spot.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class DipMap : EntityTypeConfiguration<Dip>
    {
        public DipMap()
        {
            this.HasKey(t => t.Id);

            this.Property(t => t.Normalized).IsRequired();

            this.Property(t => t.DiodeRow).IsRequired();

            this.ToTable("DIP");
            this.Property(t => t.Id).HasColumnName("ID");
            this.Property(t => t.SpotId).HasColumnName("SPOTID");
            this.Property(t => t.Normalized).HasColumnName("NORMALIZED");
            this.Property(t => t.DiodeRow).HasColumnName("DIODROW");
            this.Property(t => t.YValues).HasColumnName("YVALUES");

            // Every dip belongs to one DetectorRead through the DETECTORREADID column, which has
            // no property on Dip.
            this.HasRequired(t => t.DetectorRead)
                .WithMany(t => t.Dips)
                .Map(t => t.MapKey("DETECTORREADID"));

            // Spot is optional, so SpotId holds no value for a dip that isn't tied to a spot.
            this.HasOptional(t => t.Spot)
                .WithMany(t => t.Dips)
                .HasForeignKey(d => d.SpotId);
        }
    }
}
