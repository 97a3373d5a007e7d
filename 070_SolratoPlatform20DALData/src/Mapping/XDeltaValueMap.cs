/*
 * Maps XDeltaValue rows to XDELTAVALUES, storing an index and two decimal values per row, each row
 * belonging to exactly one Curve through CURVEID.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class XDeltaValueMap : EntityTypeConfiguration<XDeltaValue>
    {
        public XDeltaValueMap()
        {
            HasKey(t => t.XDeltaValuesId);
            
            ToTable("XDELTAVALUES");
            Property(t => t.XDeltaValuesId).HasColumnName("XDELTAVALUESID");
            Property(t => t.Index).HasColumnName("INDEX");
            // Both decimals use precision 10 and scale 5, so at most five digits come before the
            // point, as in 12345.5.
            Property(t => t.DeltaValue).HasColumnName("DELTAVALUE").HasPrecision(10, 5);
            Property(t => t.Offset).HasColumnName("OFFSET").HasPrecision(10, 5);

            HasRequired(t => t.Curve)
                .WithMany(t => t.XDeltaValues)
                .Map(t =>
                {
                    // The foreign key column exists only in the table; the entity reaches its
                    // curve through the Curve navigation property.
                    t.MapKey("CURVEID");
                });
        }
    }
}
