/*
 * Maps Folder onto the FOLDER table with a required name of up to 100 characters and a row-version
 * token. An optional self-reference through PARENTID turns folders into a tree, where a folder
 * with a null parent is a root.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class FolderMap : EntityTypeConfiguration<Folder>
    {
        public FolderMap()
        {
            // Primary Key
            this.HasKey(t => t.FolderId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            this.Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            this.ToTable("FOLDER");
            // PARENTID is absent here because it is declared only through MapKey in the
            // relationship below, not as a property.
            this.Property(t => t.FolderId).HasColumnName("FOLDERID");
            this.Property(t => t.Name).HasColumnName("NAME");
            this.Property(t => t.RowVersion).HasColumnName("ROWVERSION");

            // Relationships
            this.HasOptional(t => t.NormalParentFolder)
                .WithMany(t => t.NormalChildFolders)
                .Map(t => t.MapKey("PARENTID"));

        }
    }
}
