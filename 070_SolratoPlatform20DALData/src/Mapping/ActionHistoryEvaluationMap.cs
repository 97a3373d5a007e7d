/*
 * Configures Entity Framework's mapping of ActionHistoryEvaluation rows. The constructor sets key
 * generation, nullability and length limits, then names the table and every column after the class
 * and its properties through nameof. Finally it links each row to an optional Signature through a
 * SignatureId column. Length limits size the columns when the schema is generated from the model,
 * and Entity Framework validation checks them on save when validation is enabled.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryEvaluationMap : EntityTypeConfiguration<ActionHistoryEvaluation>
    {
        public ActionHistoryEvaluationMap()
        {
            this.Property(t => t.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            this.Property(t => t.EvaluationId).IsRequired();

            // IsOptional makes VersionNumber a nullable column. For a value type this works only
            // if the property is declared nullable.
            this.Property(t => t.VersionNumber).IsOptional();

            this.Property(t => t.EventType).IsRequired();

            this.Property(t => t.Time).IsRequired();

            this.Property(t => t.Name).IsRequired().HasMaxLength(100);

            // The before and after fields are not marked required, so either may be null; only
            // their lengths are limited.
            this.Property(t => t.BeforeValue).HasMaxLength(200);

            this.Property(t => t.BeforeFolderPath).HasMaxLength(2000);

            this.Property(t => t.AfterValue).HasMaxLength(200);

            this.Property(t => t.AfterFolderPath).HasMaxLength(2000);

            // Unlike Name, IdentityName may be null in this table.
            this.Property(t => t.IdentityName).HasMaxLength(200);

            // Table & Column Mappings 
            this.ToTable(nameof(ActionHistoryEvaluation));

            this.Property(t => t.Id).HasColumnName(nameof(ActionHistoryEvaluation.Id));

            this.Property(t => t.EvaluationId).HasColumnName(nameof(ActionHistoryEvaluation.EvaluationId));

            this.Property(t => t.VersionNumber).HasColumnName(nameof(ActionHistoryEvaluation.VersionNumber));

            this.Property(t => t.Name).HasColumnName(nameof(ActionHistoryEvaluation.Name));

            this.Property(t => t.EventType).HasColumnName(nameof(ActionHistoryEvaluation.EventType));

            this.Property(t => t.Time).HasColumnName(nameof(ActionHistoryEvaluation.Time));

            this.Property(t => t.BeforeValue).HasColumnName(nameof(ActionHistoryEvaluation.BeforeValue));

            this.Property(t => t.BeforeFolderId).HasColumnName(nameof(ActionHistoryEvaluation.BeforeFolderId));

            this.Property(t => t.BeforeFolderPath).HasColumnName(nameof(ActionHistoryEvaluation.BeforeFolderPath));

            this.Property(t => t.AfterValue).HasColumnName(nameof(ActionHistoryEvaluation.AfterValue));

            this.Property(t => t.AfterFolderId).HasColumnName(nameof(ActionHistoryEvaluation.AfterFolderId));

            this.Property(t => t.AfterFolderPath).HasColumnName(nameof(ActionHistoryEvaluation.AfterFolderPath));

            this.Property(t => t.IdentityName).HasColumnName(nameof(ActionHistoryEvaluation.IdentityName));

            this.Property(t => t.IsImported).HasColumnName(nameof(ActionHistoryEvaluation.IsImported));

            this.Property(t => t.IsGxpMode).HasColumnName(nameof(ActionHistoryEvaluation.IsGxpMode));

            this.Property(t => t.IsDraft).HasColumnName(nameof(ActionHistoryEvaluation.IsDraft));

            this.Property(t => t.IsServiceModeRequired).HasColumnName(nameof(ActionHistoryEvaluation.IsServiceModeRequired));

            // Relationships
            this.HasOptional(t => t.Signature).WithOptionalDependent().Map(t => t.MapKey("SignatureId"));
        }
    }
}
