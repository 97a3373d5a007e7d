/*
 * Maps FolderPathView rows to entities keyed by FolderId, reading the parent id and node path from
 * columns of the same name.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class FolderPathViewMap : EntityTypeConfiguration<FolderPathView>
    {
        public FolderPathViewMap()
        {
            // Table & Column Mappings
            ToTable("FolderPathView");
            // Primary Key
            HasKey(t => t.FolderId);

            // Only the key column name differs from its property name, being upper case.
            Property(t => t.FolderId).HasColumnName("FOLDERID");
            Property(t => t.ParentId).HasColumnName("ParentId");
            Property(t => t.NodePath).HasColumnName("NodePath");
        }
    }
}
