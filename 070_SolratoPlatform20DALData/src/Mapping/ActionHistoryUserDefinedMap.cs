/*
 * Configures the ActionHistoryUserDefined table for Entity Framework. It has a database-generated
 * Id, a required user, details, time and identity name, and two optional links, one to an
 * instrument and one to a chip. Neither link has a foreign-key property on the entity, so each is
 * stored in a pair of hidden columns.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryUserDefinedMap : EntityTypeConfiguration<ActionHistoryUserDefined>
    {
        public ActionHistoryUserDefinedMap()
        {
            Property(t => t.Id)
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(t => t.UserId)
                .IsRequired();
            Property(t => t.Details)
                .IsRequired();
            Property(t => t.Time)
                .IsRequired();
            // The two calls on IdentityName combine, so the column is both required and limited to
            // 200 characters.
            Property(t => t.IdentityName)
                .IsRequired();
            Property(t => t.IdentityName)
                .HasMaxLength(200);

            ToTable("ActionHistoryUserDefined");
            Property(t => t.Id)
                .HasColumnName("Id");
            Property(t => t.IdentityName)
                .HasColumnName("IdentityName");
            Property(t => t.Details)
                .HasColumnName("Details");
            Property(t => t.UserId)
                .HasColumnName("UserId");
            Property(t => t.Time)
                .HasColumnName("Time");

            HasOptional(t => t.Instrument)
                .WithMany(t => t.ActionHistoryUserDefines)
                .Map(d =>
                {
                     // The two names pair with the Instrument key properties in their key order.
                     // Both columns hold null when no instrument is linked.
                     d.MapKey("InstrumentId", "InstrumentVersion");
                });
            HasOptional(t => t.Chip)
                .WithMany(t => t.ActionHistoryUserDefines)
                .Map(d =>
                {
                     d.MapKey("ChipId", "ChipVersion");
                });
        }
    }
}
