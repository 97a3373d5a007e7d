using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Maps a <see cref="Spot"/>-entity for Entity Framework Code First generation.
    /// </summary>
    public class SpotMap : EntityTypeConfiguration<Spot>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpotMap"/> class.
        /// </summary>
        public SpotMap()
        {
            // Primary Key
            this.HasKey(t => t.SpotId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            // Concurrency token as on the other tables; EF reads the new value back after each
            // update, so the same entity can be saved again.
            this.Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            this.ToTable("SPOT");
            this.Property(t => t.SpotId).HasColumnName("SPOTID");
            this.Property(t => t.Name).HasColumnName("NAME");
            this.Property(t => t.SpotNumber).HasColumnName("SPOTNUMBER");
            this.Property(t => t.FlowCell).HasColumnName("FLOWCELL");
            this.Property(t => t.FlowChannel).HasColumnName("FLOWCHANNEL");
            this.Property(t => t.RowVersion).HasColumnName("ROWVERSION");

            // Relationships
            this.HasRequired(t => t.Ifc)
                .WithMany(t => t.Spots)
                .Map(t => t.MapKey("IFCID"));
        }
    }
}
