/*
 * Configures Entity Framework 6 storage for ignored-reminder records in the
 * ActionHistoryIgnoredReminder table. The constructor marks the required fields and caps the
 * identity name length. It also declares three optional links, to instrument, chip and run type
 * rows, through nullable foreign key columns kept in this table.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryIgnoredRemindersMap : EntityTypeConfiguration<ActionHistoryIgnoredReminder>
    {
        public ActionHistoryIgnoredRemindersMap()
        {
            // Primary Key
            Property(t => t.Id).IsRequired()
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);

            Property(t => t.UserId).IsRequired();

            Property(t => t.Time).IsRequired();

            // Fluent calls on one property add up, so the statement after this makes IdentityName
            // both non-null and limited to 200 characters; a null or longer value fails validation
            // when saving.
            Property(t => t.IdentityName).IsRequired();

            // Properties
            Property(t => t.IdentityName)
                .HasMaxLength(200);

            // Table & Column Mappings
            ToTable("ActionHistoryIgnoredReminder");
            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.UserId).HasColumnName("UserId");
            Property(t => t.Time).HasColumnName("Time");
            Property(t => t.IdentityName).HasColumnName("IdentityName");

            // Relationships
            HasOptional(t => t.Instrument)
                .WithMany(t => t.ActionHistoryIgnoredReminders)
                .Map(d => d.MapKey("InstrumentId", "InstrumentVersion"));

            // Chip, like instrument, maps to two key columns, an id and a version, so the names
            // must follow the order of the principal's key properties, or each column pairs with
            // the wrong part.
            HasOptional(t => t.Chip)
                .WithMany(t => t.ActionHistoryIgnoredReminders)
                .Map(d => d.MapKey("ChipId", "ChipVersion"));

            // Run type needs a single key column, and because the link is optional RunTypeId stays
            // null when no run type is set.
            HasOptional(t => t.RunType)
                .WithMany(t => t.ActionHistoryIgnoredReminders)
                .Map(t => t.MapKey("RunTypeId"));
        }
    }
}
