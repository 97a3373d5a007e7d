/*
 * Maps ReferenceFlowCellMapping rows, each tying a used flow cell to a reference flow cell within
 * one cycle. The required Cycle parent lists them in ReferenceFlowCellMappings through the CycleId
 * foreign key.
 */
using System.Data.Entity.ModelConfiguration;

namespace Solrato.Platform20.DAL.Data.Mapping
{
  using Solrato.Platform20.DAL.Entity.Models;

  public class ReferenceFlowCellMappingMap : EntityTypeConfiguration<ReferenceFlowCellMapping>
  {
    public ReferenceFlowCellMappingMap()
    {
      // The key order comes from this call, not from the column lines below, so Find expects
      // CycleId, then ReferenceFlowCell, then UsedFlowCell.
      this.HasKey(t => new { t.CycleId, t.ReferenceFlowCell, t.UsedFlowCell });
      this.ToTable("ReferenceFlowCellMapping");
      this.Property(t => t.CycleId).HasColumnName("CycleId");
      this.Property(t => t.UsedFlowCell).HasColumnName("UsedFlowCell");
      this.Property(t => t.ReferenceFlowCell).HasColumnName("ReferenceFlowCell");

      // Relationships
      this.HasRequired(t => t.Cycle)
        .WithMany(t => t.ReferenceFlowCellMappings)
        .HasForeignKey(t => t.CycleId);
    }
  }
}
