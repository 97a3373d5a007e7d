/*
 * Configures Entity Framework's mapping of ActionHistoryFolder to a table of the same name. It
 * marks Id as database-generated, requires FolderId, EventType, Time and Name, limits string
 * lengths, and binds each property to a column named after it with nameof. The layout mirrors the
 * evaluation and template history maps, with IsPublished as the folder-specific flag.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryFolderMap : EntityTypeConfiguration<ActionHistoryFolder>
    {
        public ActionHistoryFolderMap()
        {
            this.Property(t => t.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            this.Property(t => t.FolderId).IsRequired();

            this.Property(t => t.EventType).IsRequired();

            this.Property(t => t.Time).IsRequired();

            this.Property(t => t.Name).IsRequired().HasMaxLength(100);

            // Value limits (200) are tighter than path limits (2000). For example, a 250-character
            // BeforeValue fails on save rather than being stored.
            this.Property(t => t.BeforeValue).HasMaxLength(200);

            this.Property(t => t.BeforeFolderPath).HasMaxLength(2000);

            this.Property(t => t.AfterValue).HasMaxLength(200);

            this.Property(t => t.AfterFolderPath).HasMaxLength(2000);

            // IdentityName is optional here, unlike the required IdentityName in the
            // allowed-client-version map.
            this.Property(t => t.IdentityName).HasMaxLength(200);

            this.ToTable(nameof(ActionHistoryFolder));

            this.Property(t => t.Id).HasColumnName(nameof(ActionHistoryFolder.Id));

            this.Property(t => t.FolderId).HasColumnName(nameof(ActionHistoryFolder.FolderId));

            this.Property(t => t.Name).HasColumnName(nameof(ActionHistoryFolder.Name));

            this.Property(t => t.EventType).HasColumnName(nameof(ActionHistoryFolder.EventType));

            this.Property(t => t.Time).HasColumnName(nameof(ActionHistoryFolder.Time));

            this.Property(t => t.BeforeValue).HasColumnName(nameof(ActionHistoryFolder.BeforeValue));

            this.Property(t => t.BeforeFolderId).HasColumnName(nameof(ActionHistoryFolder.BeforeFolderId));

            this.Property(t => t.BeforeFolderPath).HasColumnName(nameof(ActionHistoryFolder.BeforeFolderPath));

            this.Property(t => t.AfterValue).HasColumnName(nameof(ActionHistoryFolder.AfterValue));

            this.Property(t => t.AfterFolderId).HasColumnName(nameof(ActionHistoryFolder.AfterFolderId));

            this.Property(t => t.AfterFolderPath).HasColumnName(nameof(ActionHistoryFolder.AfterFolderPath));

            this.Property(t => t.IdentityName).HasColumnName(nameof(ActionHistoryFolder.IdentityName));

            // IsPublished has no explicit nullability, so a bool property gives a NOT NULL column
            // and a bool? property gives a nullable one.
            this.Property(t => t.IsPublished).HasColumnName(nameof(ActionHistoryFolder.IsPublished));
        }
    }
}
