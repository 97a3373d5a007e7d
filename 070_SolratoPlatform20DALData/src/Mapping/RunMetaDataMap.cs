using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Maps a <see cref="RunMetaData"/> for Entity Framework Code First generation.
    /// </summary>
    public class RunMetadataMap : EntityTypeConfiguration<RunMetaData>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RunMetadataMap"/> class.
        /// </summary>
        public RunMetadataMap()
        {
            // Primary Key
            this.HasKey(t => new { t.RunId, t.Key });

            // Properties
            this.Property(t => t.Key)
                .IsRequired()
                .HasMaxLength(50);

            // Required and limited to 100 characters, so an empty-key entry or an overlong value
            // is rejected on save.
            this.Property(t => t.Value)
                .IsRequired()
                .HasMaxLength(100);

            // Table & Column Mappings
            this.ToTable("RUNMETADATA");
            // RunId is both part of the composite key and the foreign key, so each run holds at
            // most one value per Key; adding a duplicate key for the same run fails.
            this.Property(t => t.RunId).HasColumnName("RUNID");
            this.Property(t => t.Key).HasColumnName("KEY");
            this.Property(t => t.ValueType).HasColumnName("VALUETYPE");
            this.Property(t => t.Value).HasColumnName("VALUE");

            // Relationships
            this.HasRequired(t => t.Run)
                .WithMany(t => t.RunMetaDataCollection)
                .HasForeignKey(d => d.RunId);
        }
    }
}
