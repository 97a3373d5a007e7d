/*
 * Maps markers to the MARKER table, with a row version that the database sets for concurrency
 * checks.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class MarkerMap : EntityTypeConfiguration<Marker>
    {
        public MarkerMap()
        {
            HasKey(t => t.Id);

            Property(t => t.RowVersion)
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            ToTable("MARKER");
            Property(t => t.Id).HasColumnName("ID");
            Property(t => t.Name).HasColumnName("NAME");
            Property(t => t.Description).HasColumnName("DESCRIPTION");
            Property(t => t.RowVersion).HasColumnName("ROWVERSION");

            // Each marker must have a template, joined through MARKERTEMPLATEID, a column with no
            // matching property on the entity; the template's Markers collection is the other end.
            HasRequired(t => t.MarkerTemplate)
                .WithMany(t => t.Markers)
                .Map(t => t.MapKey("MARKERTEMPLATEID"));
        }
    }
}
