/*
 * Records which instrument types each method template version supports, one row per version and
 * type pair. The required MethodTemplateVersion parent holds these rows in its
 * SupportedInstrumentTypes collection, joined on MethodTemplateVersionId.
 */
using System.Data.Entity.ModelConfiguration;

namespace Solrato.Platform20.DAL.Data.Mapping
{
  using Solrato.Platform20.DAL.Entity.Models;

  public class InstrumentTypeMethodTemplateVersionMap : EntityTypeConfiguration<InstrumentTypeMethodTemplateVersion>
  {
    public InstrumentTypeMethodTemplateVersionMap()
    {
      // Adding the same version and instrument type twice breaks this composite key and fails on
      // save.
      this.HasKey(t => new { t.MethodTemplateVersionId, t.InstrumentType });
      this.ToTable("InstrumentTypeMethodTemplateVersion");

      this.Property(t => t.MethodTemplateVersionId).HasColumnName("MethodTemplateVersionId");
      this.Property(t => t.InstrumentType).HasColumnName("InstrumentType");

      // Relationships
      this.HasRequired(t => t.MethodTemplateVersion)
        .WithMany(t => t.SupportedInstrumentTypes)
        .HasForeignKey(t => t.MethodTemplateVersionId);
    }
  }
}
