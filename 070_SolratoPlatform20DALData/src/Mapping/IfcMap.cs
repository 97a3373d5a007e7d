/*
 * Maps Ifc onto the IFC table with a required type, a required manufacture code and a row-version
 * concurrency token. It defines no relationships.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class IfcMap : EntityTypeConfiguration<Ifc>
    {
        public IfcMap()
        {
            // Primary Key
            this.HasKey(t => t.IfcId);

            // Properties
            this.Property(t => t.IfcType)
                .IsRequired()
                .HasMaxLength(100);

            this.Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // IsRequired makes the column non-null, so saving an Ifc whose ManufactureCode is null
            // fails validation.
            this.Property(t => t.ManufactureCode)
                .IsRequired()
                .HasMaxLength(100);

            // Table & Column Mappings
            this.ToTable("IFC");
            this.Property(t => t.IfcId).HasColumnName("IFCID");
            this.Property(t => t.IfcType).HasColumnName("IFCTYPE");
            this.Property(t => t.RowVersion).HasColumnName("ROWVERSION");
            // The property name differs from its column CODE, so hand-written SQL must use CODE.
            this.Property(t => t.ManufactureCode).HasColumnName("CODE");
        }
    }
}
