/*
 * Maps PublishedFolder to the PublishedFolder table as a self-referencing folder tree, where a
 * null ParentId marks a root folder and each row carries an optimistic concurrency token.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class PublishedFolderMap : EntityTypeConfiguration<PublishedFolder>
    {
        public PublishedFolderMap()
        {
            // Primary Key
            HasKey(t => t.FolderId);

            // Properties
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            // IsRowVersion makes this an 8-byte, database-generated rowversion used as a
            // concurrency token. Updates and deletes include it in their WHERE clause, so a value
            // changed by another writer makes the save fail with a concurrency exception.
            Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            ToTable("PublishedFolder");
            Property(t => t.FolderId).HasColumnName("FolderId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.RowVersion).HasColumnName("RowVersion");

            // Relationships
            HasOptional(t => t.PublishedParentFolder)
                .WithMany(t => t.NormalChildFolders)
                .Map(t => t.MapKey("ParentId"));
        }
    }
}
