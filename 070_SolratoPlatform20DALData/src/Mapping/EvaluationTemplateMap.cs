/*
 * Maps the EvaluationTemplate entity onto the EVALUATIONTEMPLATE table for Entity Framework 6. All
 * the configuration runs in the constructor and is read when the model is built. It sets the key,
 * the text length limits, an xml column and a row-version concurrency token. It also sets four
 * foreign-key links to users, a folder and a version.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class EvaluationTemplateMap : EntityTypeConfiguration<EvaluationTemplate>
    {
        public EvaluationTemplateMap()
        {
            // Primary Key
            this.HasKey(t => t.EvaluationTemplateId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            this.Property(t => t.Description)
                .HasMaxLength(1000);

            // IsRowVersion makes this a store-generated concurrency token. EF adds it to the WHERE
            // clause of updates and deletes, so saving a row that changed after it was read
            // affects zero rows and throws DbUpdateConcurrencyException. Eight fixed bytes matches
            // SQL Server rowversion.
            this.Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // The xml column type makes the database parse the value, so text that is not
            // well-formed XML fails at save time rather than when it is read.
            this.Property(t => t.Definition)
                .HasColumnType("xml");

            // Table & Column Mappings
            this.ToTable("EVALUATIONTEMPLATE");
            this.Property(t => t.EvaluationTemplateId).HasColumnName("EVALUATIONTEMPLATEID");
            this.Property(t => t.Name).HasColumnName("NAME");
            this.Property(t => t.Description).HasColumnName("DESCRIPTION");
            this.Property(t => t.Definition).HasColumnName("DEFINITION");
            // These properties get no facets, so their column types and nullability follow their
            // CLR types.
            this.Property(t => t.DefinitionVersion).HasColumnName("DEFINITIONVERSION");
            this.Property(t => t.ModifiedDate).HasColumnName("MODIFIEDDATE");
            this.Property(t => t.CreatedDate).HasColumnName("CREATEDDATE");
            this.Property(t => t.RowVersion).HasColumnName("ROWVERSION");

            // Relationships
            this.HasRequired(t => t.CreatedBySolratoUser)
                .WithMany(t => t.EvaluationTemplatesCreatedBy)
                .Map(t => t.MapKey("CREATEDBY"));
            // MapKey creates foreign-key columns with no matching entity property. HasOptional
            // makes MODIFIEDBY nullable, while HasRequired above makes CREATEDBY non-null.
            this.HasOptional(t => t.ModifiedBySolratoUser)
                .WithMany(t => t.EvaluationTemplatesModifiedBy)
                .Map(t => t.MapKey("MODIFIEDBY"));
            // A required folder makes FOLDERID non-null, so every template must be saved with a
            // Folder set.
            this.HasRequired(t => t.Folder)
                .WithMany(t => t.EvaluationTemplates)
                .Map(t => t.MapKey("FOLDERID"));
            this.HasOptional(t => t.Version)
                .WithMany(t => t.EvaluationTemplates)
                .Map(t => t.MapKey("VERSIONID"));

        }
    }
}
