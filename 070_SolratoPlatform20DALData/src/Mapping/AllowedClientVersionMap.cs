/*
 * Configures how Entity Framework maps the AllowedClientVersion entity to the ALLOWEDCLIENTVERSION
 * table, with upper-case column names and a required link to its DbVersion through DbVersionId.
 * Five required columns share one unique index, so each combination of database version, major,
 * minor, revision and client type can be stored only once. RowVersion acts as an optimistic
 * concurrency token.
 */
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Mapping für alle benötigten Informationen für ein AllowedClientVersion.<see cref="AllowedClientVersion"/>.
    /// </summary>
    public class AllowedClientVersionMap : EntityTypeConfiguration<AllowedClientVersion>
    {
        /// <summary>
        /// All five index annotations below use this one name, so Entity Framework merges them into
        /// a single composite unique index. The second IndexAttribute argument gives each column's
        /// position, from DbVersionId (1) to ClientType (5). Giving one property a different name
        /// would split it off into its own index.
        /// </summary>
        private const string AllowedClientVersionUniqueIndex = "IX_AllowedClientVersionUniqueIndex";

        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="AllowedClientVersionMap "/> Klasse.
        /// </summary>
        public AllowedClientVersionMap()
        {
            // Primary Key
            HasKey(t => new {t.Id});

            // Properties
            Property(t => t.DbVersionId)
                .IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute(AllowedClientVersionUniqueIndex, 1)
                {
                    IsUnique = true
                }));


            // Major is position 2, so uniqueness holds only across the whole tuple. For example,
            // (DbVersionId 1, 2.0.0, client A) and (DbVersionId 1, 2.0.0, client B) can both
            // exist, but a second row with (1, 2.0.0, client A) is rejected by the database.
            Property(t => t.Major)
                .IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute(AllowedClientVersionUniqueIndex, 2)
                {
                    IsUnique = true
                }));

            Property(t => t.Minor)
                .IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute(AllowedClientVersionUniqueIndex, 3)
                {
                    IsUnique = true
                }));

            // Revision takes position 4, after Major and Minor, so the index order follows the
            // version number from left to right.
            Property(t => t.Revision)
                .IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute(AllowedClientVersionUniqueIndex, 4)
                {
                    IsUnique = true
                }));

            // ClientType is the last index column, so the same version number may be allowed once
            // for each client type.
            Property(t => t.ClientType)
                .IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute(AllowedClientVersionUniqueIndex, 5)
                {
                    IsUnique = true
                }));

            // DisabledById is optional and maps to a nullable column. This class sets up no
            // relationship for it.
            Property(t => t.DisabledById)
                .IsOptional();

            // Marked as a row version, the value is generated by the database and sent back in the
            // WHERE clause of updates and deletes. If another writer has changed the row, no rows
            // are affected and Entity Framework raises a concurrency exception. Eight fixed bytes
            // matches the size of a SQL Server rowversion.
            Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            ToTable("ALLOWEDCLIENTVERSION");
            // Each column name is set explicitly, which overrides the default of naming columns
            // after the properties.
            Property(t => t.Id).HasColumnName("ID");
            Property(t => t.DbVersionId).HasColumnName("DBVERSIONID");
            Property(t => t.Major).HasColumnName("MAJOR");
            Property(t => t.Minor).HasColumnName("MINOR");
            Property(t => t.Revision).HasColumnName("REVISION");
            Property(t => t.IsDisabled).HasColumnName("ISDISABLED");
            Property(t => t.DisabledById).HasColumnName("DISABLEDBYID");
            Property(t => t.ClientType).HasColumnName("CLIENTTYPE");
            Property(t => t.RowVersion).HasColumnName("ROWVERSION");

            // Relationships

            HasRequired(t => t.DbVersion)
                .WithMany(t => t.AllowedClientVersions)
                .HasForeignKey(t => t.DbVersionId);
        }
    }
}
