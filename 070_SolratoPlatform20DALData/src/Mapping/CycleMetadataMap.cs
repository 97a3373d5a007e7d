/*
 * Maps CycleMetaData key/value pairs to the CYCLEMETADATA table, keyed by cycle and key name
 * together.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class CycleMetadataMap:EntityTypeConfiguration<CycleMetaData>
    {
        public CycleMetadataMap()
        {
            // With this composite key, a cycle holds at most one value per key name.
            this.HasKey(x => new {x.CycleId, x.Key});
            this.Property(t => t.Key).IsRequired().HasMaxLength(50);
            this.Property(t => t.Value).IsRequired().HasMaxLength(100);
            this.ToTable("CYCLEMETADATA");
            this.Property(t => t.CycleId).HasColumnName("CYCLEID");
            this.Property(t => t.Key).HasColumnName("KEY");
            this.Property(t => t.ValueType).HasColumnName("VALUETYPE");
            this.Property(t => t.Value).HasColumnName("VALUE");
            // Here CycleId is a visible property that serves as the foreign key and as part of the
            // primary key.
            this.HasRequired(a => a.Cycle).WithMany(b => b.CycleMetaDataCollection).HasForeignKey(d => d.CycleId);
        }
    }
}
