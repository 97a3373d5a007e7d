using System.Data.Entity.ModelConfiguration;

namespace Solrato.Platform20.DAL.Data.Mapping
{
  using Solrato.Platform20.DAL.Entity.Models;

  /// <summary>
  /// Maps each spot to its own table, with a required owning checkpoint held in a shadow column
  /// named ImmobilizationCheckpointId that has no matching entity property.
  /// </summary>
  public class ImmobilizationCheckpointSpotMap : EntityTypeConfiguration<ImmobilizationCheckpointSpot>
  {
    public ImmobilizationCheckpointSpotMap()
    {
      // Single-column key; the explicit column names below keep the table schema fixed if a
      // property is renamed.
      this.HasKey(t => t.ImmobilizationCheckpointSpotId);
      this.ToTable("ImmobilizationCheckpointSpot");

      this.Property(t => t.ImmobilizationCheckpointSpotId).HasColumnName("ImmobilizationCheckpointSpotId");
      this.Property(t => t.FlowChannel).HasColumnName("FlowChannel");
      this.Property(t => t.FlowCell).HasColumnName("FlowCell");
      this.Property(t => t.IsFlowChannelUsed).HasColumnName("IsFlowChannelUsed");
      this.Property(t => t.IsFlowCellUsed).HasColumnName("IsFlowCellUsed");
      this.Property(t => t.LowLimit).HasColumnName("LowLimit");
      this.Property(t => t.HighLimit).HasColumnName("HighLimit");
      this.Property(t => t.ImmobilizationLevel).HasColumnName("ImmobilizationLevel");
      this.Property(t => t.IsBlocking).HasColumnName("IsBlocking");

      // Relationships
      this.HasRequired(t => t.ImmobilizationCheckpoint)
        .WithMany(t => t.Spots)
        .Map(t => t.MapKey("ImmobilizationCheckpointId"));
    }
  }
}
