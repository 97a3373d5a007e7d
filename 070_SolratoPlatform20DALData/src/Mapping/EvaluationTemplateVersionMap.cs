/*
 * Configures how Entity Framework stores EvaluationTemplateVersion rows in the
 * EvaluationTemplateVersion table. It sets the key, the column names, the string limits and an XML
 * column for the definition. It also sets three links, to a creating user, a modifying user and a
 * Version, whose foreign-key columns exist in the table but not as entity properties. All of this
 * runs in the constructor, so it applies once the instance is added to a model builder's
 * configurations before the model is built.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class EvaluationTemplateVersionMap : EntityTypeConfiguration<EvaluationTemplateVersion>
    {
        public EvaluationTemplateVersionMap()
        {
            // Primary Key
            HasKey(t => t.EvaluationTemplateVersionId);

            // Properties
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            // Description has no IsRequired, so it may be null, but it is still capped at 1000
            // characters.
            Property(t => t.Description)
                .HasMaxLength(1000);

            // Stored as the SQL Server xml type, so Definition must be well-formed XML or the
            // database rejects the write.
            Property(t => t.Definition).HasColumnType("xml");

            // Table & Column Mappings
            ToTable("EvaluationTemplateVersion");
            Property(t => t.EvaluationTemplateVersionId).HasColumnName("EvaluationTemplateVersionId");
            Property(t => t.EvaluationTemplateId).HasColumnName("EvaluationTemplateId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.Definition).HasColumnName("Definition");
            Property(t => t.DefinitionVersion).HasColumnName("DefinitionVersion");
            Property(t => t.ModifiedDate).HasColumnName("ModifiedDate");
            Property(t => t.CreatedDate).HasColumnName("CreatedDate");

            // Relationships
            HasRequired(t => t.CreatedBySolratoUser)
                .WithMany(t => t.PublishedEvaluationTemplatesCreatedBy)
                .Map(t => t.MapKey("CreatedBy"));

            // Optional, so the ModifiedBy column is nullable and a version that was never modified
            // has no modifying user.
            HasOptional(t => t.ModifiedBySolratoUser)
                .WithMany(t => t.PublishedEvaluationTemplatesModifiedBy)
                .Map(t => t.MapKey("ModifiedBy"));

            HasOptional(t => t.Version)
                .WithMany(t => t.PublishedEvaluationTemplates)
                .Map(t => t.MapKey("VersionId"));
        }
    }
}
