/*
 * Maps ResponseReading rows holding a name, an alignment value and a response value for one curve.
 * Each reading needs a Curve and appears in its ResponseReadings collection. The CurveId column is
 * declared only through MapKey, so the entity has no key property for it.
 */
using System.Data.Entity.ModelConfiguration;

namespace Solrato.Platform20.DAL.Data.Mapping
{
  using Solrato.Platform20.DAL.Entity.Models;

  public class ResponseReadingMap : EntityTypeConfiguration<ResponseReading>
  {
    public ResponseReadingMap()
    {
      // Primary Key
      this.HasKey(t => t.ResponseReadingId);

      // Properties
      this.Property(t => t.Name)
        .IsRequired()
        .HasMaxLength(100);

      // Table & Column Mappings
      this.ToTable("ResponseReading");
      this.Property(t => t.ResponseReadingId).HasColumnName("ResponseReadingId");
      // Because of the IsRequired and HasMaxLength(100) settings above, Entity Framework
      // validation rejects a null or longer name before the row reaches the database.
      this.Property(t => t.Name).HasColumnName("Name");
      this.Property(t => t.AlignmentValue).HasColumnName("AlignmentValue");
      this.Property(t => t.ResponseValue).HasColumnName("ResponseValue");

      // Relationships
      this.HasRequired(t => t.Curve)
        .WithMany(t => t.ResponseReadings)
        .Map(m => m.MapKey("CurveId"));
    }
  }
}
