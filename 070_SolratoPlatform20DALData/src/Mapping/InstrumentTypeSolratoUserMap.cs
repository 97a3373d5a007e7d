/*
 * Stores the instrument types a user supports, one row per user and type pair. The rows belong to
 * a required User and are exposed through its SupportedInstrumentTypes collection, keyed by
 * UserId.
 */
using System.Data.Entity.ModelConfiguration;

namespace Solrato.Platform20.DAL.Data.Mapping
{
  using Solrato.Platform20.DAL.Entity.Models;

  public class InstrumentTypeSolratoUserMap : EntityTypeConfiguration<InstrumentTypeSolratoUser>
  {
    public InstrumentTypeSolratoUserMap()
    {
      // With UserId first, Find takes the user id before the instrument type.
      this.HasKey(t => new { t.UserId, t.InstrumentType });
      this.ToTable("InstrumentTypeSolratoUser");

      this.Property(t => t.UserId).HasColumnName("UserId");
      this.Property(t => t.InstrumentType).HasColumnName("InstrumentType");

      // Relationships
      this.HasRequired(t => t.User)
        .WithMany(t => t.SupportedInstrumentTypes)
        .HasForeignKey(t => t.UserId);
    }
  }
}
