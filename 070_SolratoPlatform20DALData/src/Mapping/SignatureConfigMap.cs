/*
 * Maps SignatureConfig rows, each giving one signature's purpose, type and position within a
 * parent SignaturesConfig. The parent lists them in SignatureConfigs, and deleting it also deletes
 * these rows because cascade delete is set.
 */
using System.Data.Entity.ModelConfiguration;

namespace Solrato.Platform20.DAL.Data.Mapping
{
  using Solrato.Platform20.DAL.Entity.Models;

  public class SignatureConfigMap : EntityTypeConfiguration<SignatureConfig>
  {
    public SignatureConfigMap()
    {
      // Primary Key
      this.HasKey(t => t.Id);

      // Properties
      this.Property(t => t.Purpose)
        .HasMaxLength(100);

      // Table & Column Mappings
      this.ToTable("SignatureConfig");
      // Id has no explicit column name, so it maps to a column named Id. Purpose allows null,
      // since IsRequired is not set.
      this.Property(t => t.Purpose).HasColumnName("Purpose");
      this.Property(t => t.OrderIndex).HasColumnName("OrderIndex");
      this.Property(t => t.SignatureType).HasColumnName("SignatureType");

      // Relationships
      this.HasRequired(t => t.SignaturesConfig)
        .WithMany(t => t.SignatureConfigs)
        .Map(t => t.MapKey("SignatureConfigId"))
        .WillCascadeOnDelete(true);
    }
  }
}
