/*
 * Maps DetectorRead to the DETECTORREAD table, requiring create date, run location, cycle and
 * cycle time, and links each read to an optional Run and a required Chip.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class DetectorReadMap : EntityTypeConfiguration<DetectorRead>
    {
        public DetectorReadMap()
        {
            this.HasKey(t => t.Id);

            this.Property(t => t.Name).HasMaxLength(30)
                .HasColumnName("NAME");

            this.Property(t => t.CreateDate)
                .IsRequired()
                .HasColumnName("CREATEDATE");

            this.Property(t => t.RunLocation).IsRequired().HasColumnName("RUNLOCATION");

            // CYCLE is a plain column here, not a link to the Cycle entity.
            this.Property(t => t.Cycle).IsRequired().HasColumnName("CYCLE");

            this.Property(t => t.CycleTime).IsRequired().HasColumnName("CYCLETIME");

            this.ToTable("DETECTORREAD");

            this.Property(t => t.Id).HasColumnName("ID");
            this.Property(t => t.ChipId).HasColumnName("CHIPID");
            this.Property(t => t.ChipVersion).HasColumnName("CHIPVERSION");

            // This link is optional, so RUNID may be null and a read can exist without a run.
            this.HasOptional(t => t.Run)
                .WithMany(t => t.DetectorReads)
                .Map(t => t.MapKey("RUNID"));
            
            // The foreign key is the pair ChipId and ChipVersion, which must line up with Chip's
            // composite key in the same order.
            this.HasRequired(t => t.Chip)
                .WithMany(t => t.DetectorReads)
                .HasForeignKey(t => new
                {
                    t.ChipId,
                    t.ChipVersion
                });
        }
    }
}
