/*
 * Maps FavoriteFolder, a link between a user and a folder carrying an optional alias of up to 100
 * characters, onto the FAVORITEFOLDER table. The composite key (FolderId, UserId) lets each user
 * mark a given folder only once, and a duplicate pair fails on insert.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class FavoriteFolderMap : EntityTypeConfiguration<FavoriteFolder>
    {
        public FavoriteFolderMap()
        {
            // Primary Key
            this.HasKey(t => new { t.FolderId, t.UserId });

            // Properties
            this.Property(t => t.Alias)
                .HasMaxLength(100);

            // Same eight-byte concurrency token as the other maps, so conflicting edits to one
            // favourite raise a concurrency exception.
            this.Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            this.ToTable("FAVORITEFOLDER");
            this.Property(t => t.FolderId).HasColumnName("FOLDERID");
            this.Property(t => t.UserId).HasColumnName("USERID");
            this.Property(t => t.Alias).HasColumnName("ALIAS");
            this.Property(t => t.RowVersion).HasColumnName("ROWVERSION");

            // Relationships
            this.HasRequired(t => t.SolratoUser)
                .WithMany(t => t.FavoriteFolders)
                .HasForeignKey(d => d.UserId);
            // Here the foreign keys are the key properties themselves through HasForeignKey, so
            // FOLDERID and USERID serve as both primary key and links.
            this.HasRequired(t => t.Folder)
                .WithMany(t => t.FavoriteFolders)
                .HasForeignKey(d => d.FolderId);

        }
    }
}
