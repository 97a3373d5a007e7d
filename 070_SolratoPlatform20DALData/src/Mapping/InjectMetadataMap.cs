/*
 * Maps injection metadata rows to INJECTMETADATA, each tied to a required injection.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Key/value pairs of one injection; a key appears once per injection.
    /// </summary>
    public class InjectMetadataMap : EntityTypeConfiguration<InjectMetaData>
    {
        public InjectMetadataMap()
        {
            // InjectDataId is both part of the key and the foreign key to the owning injection, so
            // a row cannot exist without one.
            HasKey(t => new { t.InjectDataId, t.Key });

            Property(t => t.Value)
                .HasMaxLength(100);

            ToTable("INJECTMETADATA");
            Property(t => t.InjectDataId).HasColumnName("INJECTDATAID");
            Property(t => t.Key).HasColumnName("KEY");
            Property(t => t.Value).HasColumnName("VALUE");
            Property(t => t.ValueType).HasColumnName("VALUETYPE");
            // This column is named in mixed case, unlike the others in the table.
            Property(t => t.ValueLocked).HasColumnName("ValueLocked");

            HasRequired(t => t.InjectData)
                .WithMany(t => t.InjectMetaDataCollection)
                .HasForeignKey(t => t.InjectDataId);
        }
    }
}
