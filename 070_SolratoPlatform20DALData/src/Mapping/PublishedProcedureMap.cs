/*
 * Maps PublishedProcedure to its table, placing each procedure in exactly one PublishedFolder
 * through FolderId and guarding rows with a rowversion concurrency token.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class PublishedProcedureMap : EntityTypeConfiguration<PublishedProcedure>
    {
        public PublishedProcedureMap()
        {
            // Primary Key
            HasKey(t => t.PublishedProcedureId);

            // Properties
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            // FolderId is exposed as a scalar property and used as the foreign key below, so
            // setting it alone assigns the folder without loading the Folder entity.
            Property(t => t.FolderId)
                .IsRequired();

            Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            ToTable("PublishedProcedure");
            Property(t => t.PublishedProcedureId).HasColumnName("PublishedProcedureId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.FolderId).HasColumnName("FolderId");
            Property(t => t.RowVersion).HasColumnName("RowVersion");

            // Relationships
            HasRequired(t => t.Folder)
                .WithMany(t => t.PublishedProcedures)
                .HasForeignKey(d => d.FolderId);
        }
    }
}
