/*
 * Maps DbVersion to the DBVERSION table. Major, Minor and Revision together form a unique index,
 * so each version number appears only once. UpdatedBy, UpdatedOn and Reason are required, so every
 * version row records who changed it, when and why. AllowedClientVersion rows refer to these rows
 * through DbVersionId.
 */
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Mapping für alle benötigten Informationen für ein DbVersion.<see cref="DbVersion"/>.
    /// </summary>
    public class DbVersionMap : EntityTypeConfiguration<DbVersion>
    {
        /// <summary>
        /// Major (1), Minor (2) and Revision (3) share this index name, so they form one composite
        /// unique index in that order.
        /// </summary>
        private const string DbVersionUniqueIndex = "IX_DbVersionUniqueIndex";

        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="DbVersionMap "/> Klasse.
        /// </summary>
        public DbVersionMap()
        {
            // Primary Key
            HasKey(t => new {t.Id});

            // Properties
            Property(t => t.Major)
                .IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute(DbVersionUniqueIndex, 1)
                {
                    IsUnique = true
                }));


            // Minor is position 2. Versions 1.2.0 and 1.3.0 can both exist, but storing 1.2.0
            // twice fails.
            Property(t => t.Minor)
                .IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute(DbVersionUniqueIndex, 2)
                {
                    IsUnique = true
                }));

            // Revision is the third and last index column, completing the version triple.
            Property(t => t.Revision)
                .IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute(DbVersionUniqueIndex, 3)
                {
                    IsUnique = true
                }));

            // UpdatedBy is required and limited to 50 characters.
            Property(t => t.UpdatedBy)
                .IsRequired()
                .HasMaxLength(50);

            Property(t => t.UpdatedOn)
                .IsRequired();

            // Reason is required and may be up to 1000 characters long.
            Property(t => t.Reason)
                .IsRequired()
                .HasMaxLength(1000);

            // Table & Column Mappings
            ToTable("DBVERSION");
            // Column names are given in upper case explicitly, overriding the names Entity
            // Framework would derive from the properties.
            Property(t => t.Id).HasColumnName("ID");
            Property(t => t.Major).HasColumnName("MAJOR");
            Property(t => t.Minor).HasColumnName("MINOR");
            Property(t => t.Revision).HasColumnName("REVISION");
            Property(t => t.UpdatedBy).HasColumnName("UPDATEDBY");
            Property(t => t.UpdatedOn).HasColumnName("UPDATEDON");
            Property(t => t.Reason).HasColumnName("REASON");
        }
    }
}
