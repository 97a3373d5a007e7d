/*
 * Maps MethodTemplateVersion to the MethodTemplateVersion table in the same shape as evaluation
 * template versions. It adds a required Application string and the RunProtocol and
 * MethodTemplateType columns. Keys, limits and column names are set first, then the links to the
 * creator, the modifier and the version. The foreign-key columns for those links (CreatedBy,
 * ModifiedBy and VersionId) exist only in the database schema, not as entity properties.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class MethodTemplateVersionMap : EntityTypeConfiguration<MethodTemplateVersion>
    {
        public MethodTemplateVersionMap()
        {
            // Primary Key
            HasKey(t => t.MethodTemplateVersionId);

            // Properties
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            Property(t => t.Description)
                .HasMaxLength(1000);

            // Application is NOT NULL and capped at 1000 characters, unlike Description, which
            // stays nullable.
            Property(t => t.Application)
                .IsRequired()
                .HasMaxLength(1000);

            // The xml column type means Definition must hold well-formed XML for SQL Server to
            // accept it.
            Property(t => t.Definition).HasColumnType("xml");

            // Table & Column Mappings
            ToTable("MethodTemplateVersion");
            Property(t => t.MethodTemplateVersionId).HasColumnName("MethodTemplateVersionId");
            Property(t => t.MethodTemplateId).HasColumnName("MethodTemplateId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.Definition).HasColumnName("Definition");
            Property(t => t.DefinitionVersion).HasColumnName("DefinitionVersion");
            Property(t => t.ModifiedDate).HasColumnName("ModifiedDate");
            Property(t => t.RunProtocol).HasColumnName("RunProtocol");
            Property(t => t.Application).HasColumnName("Application");
            Property(t => t.CreatedDate).HasColumnName("CreatedDate");
            Property(t => t.MethodTemplateType).HasColumnName("MethodTemplateType");

            // Relationships
            HasRequired(t => t.SolratoUserCreatedBy)
                .WithMany(t => t.PublishedMethodTemplatesCreatedBy)
                .Map(t => t.MapKey("CreatedBy"));

            HasOptional(t => t.SolratoUserModifiedBy)
                .WithMany(t => t.PublishedMethodTemplatesModifiedBy)
                .Map(t => t.MapKey("ModifiedBy"));

            // The version link is optional, so VersionId is nullable and a template version can
            // exist without a Version.
            HasOptional(t => t.Version)
                .WithMany(t => t.PublishedMethodTemplates)
                .Map(t => t.MapKey("VersionId"));
        }
    }
}
