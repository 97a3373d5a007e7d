/*
 * Maps TimeCorrection to the TIMECORRECTION table, with each row tied to exactly one Curve through
 * a CURVEID column that has no property on the entity.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class TimeCorrectionMap : EntityTypeConfiguration<TimeCorrection>
    {
        public TimeCorrectionMap()
        {
            HasKey(t => t.TimeCorrectionId);
            
            ToTable("TIMECORRECTION");
            Property(t => t.TimeCorrectionId).HasColumnName("TIMECORRECTIONID");
            Property(t => t.FromTime).HasColumnName("FROMTIME");
            // Precision 10 and scale 5 leave five digits before the decimal point: 12345.67891
            // fits, while 123456.1 does not.
            Property(t => t.Correction).HasColumnName("CORRECTION").HasPrecision(10, 5);

            HasRequired(t => t.Curve)
                .WithMany(t => t.TimeCorrections)
                .Map(t =>
                {
                    t.MapKey("CURVEID");
                });
        }
    }
}
