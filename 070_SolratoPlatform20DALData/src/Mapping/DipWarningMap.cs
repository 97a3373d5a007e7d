/*
 * Maps DipWarning to the DIPFLAG table, whose key and column names differ from the entity's names,
 * and ties each warning to one Curve.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class DipWarningMap : EntityTypeConfiguration<DipWarning>
    {
        public DipWarningMap()
        {
            this.HasKey(t => t.DipWarningId);
            
            this.ToTable("DIPFLAG");
            this.Property(t => t.DipWarningId).HasColumnName("DIPFLAGID");
            this.Property(t => t.Index).HasColumnName("INDEX");
            this.Property(t => t.Flag).HasColumnName("FLAG");

            // CURVEID is a foreign key held only in the table, and a warning can't be saved
            // without its Curve.
            this.HasRequired(t => t.Curve).WithMany(t => t.DipWarnings).Map(t => t.MapKey("CURVEID"));
        }
    }
}
