/*
 * Maps InstrumentTypeMethodTemplate as a link row pairing one method template with one instrument
 * type it supports. Rows are reached from MethodTemplate.SupportedInstrumentTypes through the
 * MethodTemplateId foreign key property.
 */
using System.Data.Entity.ModelConfiguration;

namespace Solrato.Platform20.DAL.Data.Mapping
{
  using Solrato.Platform20.DAL.Entity.Models;

  public class InstrumentTypeMethodTemplateMap : EntityTypeConfiguration<InstrumentTypeMethodTemplate>
  {
    public InstrumentTypeMethodTemplateMap()
    {
      // Composite key, so a template can be listed once for each instrument type; DbSet.Find takes
      // the values in this order, id first.
      this.HasKey(t => new { t.MethodTemplateId, t.InstrumentType });
      this.ToTable("InstrumentTypeMethodTemplate");

      this.Property(t => t.MethodTemplateId).HasColumnName("MethodTemplateId");
      this.Property(t => t.InstrumentType).HasColumnName("InstrumentType");

      // Relationships
      this.HasRequired(t => t.MethodTemplate)
        .WithMany(t => t.SupportedInstrumentTypes)
        .HasForeignKey(t => t.MethodTemplateId);
    }
  }
}
