/*
 * Configures Entity Framework's mapping of ActionHistoryAllowedClientVersion to a table of the
 * same name. It first sets key generation, required flags and string lengths, then binds each
 * property to a column named after it through nameof. Renaming the class or a property therefore
 * also changes the table or column the model expects.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryAllowedClientVersionMap : EntityTypeConfiguration<ActionHistoryAllowedClientVersion>
    {
        public ActionHistoryAllowedClientVersionMap()
        {
            // The database assigns Id on insert, and Entity Framework reads it back after saving.
            this.Property(t => t.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            this.Property(t => t.AllowedClientVersionId).IsRequired();

            this.Property(t => t.Time).IsRequired();

            this.Property(t => t.IdentityName).IsRequired().HasMaxLength(200);

            this.Property(t => t.ClientType).IsRequired();

            this.Property(t => t.Version).IsRequired().HasMaxLength(50);

            this.ToTable(nameof(ActionHistoryAllowedClientVersion));

            this.Property(t => t.Id).HasColumnName(nameof(ActionHistoryAllowedClientVersion.Id));

            this.Property(t => t.AllowedClientVersionId).HasColumnName(nameof(ActionHistoryAllowedClientVersion.AllowedClientVersionId));

            this.Property(t => t.Time).HasColumnName(nameof(ActionHistoryAllowedClientVersion.Time));

            this.Property(t => t.IdentityName).HasColumnName(nameof(ActionHistoryAllowedClientVersion.IdentityName));

            this.Property(t => t.ClientType).HasColumnName(nameof(ActionHistoryAllowedClientVersion.ClientType));

            this.Property(t => t.Version).HasColumnName(nameof(ActionHistoryAllowedClientVersion.Version));

            // No required or optional setting is given here, so the column's nullability follows
            // the property's CLR type by convention.
            this.Property(t => t.ActionHistoryAllowedClientEventType).HasColumnName(nameof(ActionHistoryAllowedClientVersion.ActionHistoryAllowedClientEventType));
        }
    }
}
