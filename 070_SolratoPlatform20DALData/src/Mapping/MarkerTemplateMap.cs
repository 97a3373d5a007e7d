/*
 * Maps marker templates to the MARKERTEMPLATE table; the link to markers is configured only from
 * the marker side, in MarkerMap.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class MarkerTemplateMap : EntityTypeConfiguration<MarkerTemplate>
    {
        public MarkerTemplateMap()
        {
            HasKey(t => t.Id);

            // The database sets this 8-byte row version and checks it on update to detect
            // concurrent edits.
            Property(t => t.RowVersion)
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            ToTable("MARKERTEMPLATE");
            Property(t => t.Id).HasColumnName("ID");
            Property(t => t.Name).HasColumnName("NAME");
            Property(t => t.Description).HasColumnName("DESCRIPTION");
            Property(t => t.RowVersion).HasColumnName("ROWVERSION");
        }
    }
}
