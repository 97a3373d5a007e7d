/*
 * Configures Entity Framework's mapping of ActionHistoryEvaluationTemplate to a table of the same
 * name. It uses the same column limits as the evaluation history map but has no version number, no
 * signature link and no flags other than IsImported. Constraints are set first, then each property
 * is bound to a column named after it through nameof, so renaming a property also renames the
 * column the model expects.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryEvaluationTemplateMap : EntityTypeConfiguration<ActionHistoryEvaluationTemplate>
    {
        public ActionHistoryEvaluationTemplateMap()
        {
            // Id is an identity column: the database fills it on insert and Entity Framework reads
            // it back.
            this.Property(t => t.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            this.Property(t => t.EvaluationTemplateId).IsRequired();

            this.Property(t => t.EventType).IsRequired();

            this.Property(t => t.Time).IsRequired();

            // Name is NOT NULL and capped at 100 characters. A longer value fails on save rather
            // than being truncated.
            this.Property(t => t.Name).IsRequired().HasMaxLength(100);

            this.Property(t => t.BeforeValue).HasMaxLength(200);

            this.Property(t => t.BeforeFolderPath).HasMaxLength(2000);

            this.Property(t => t.AfterValue).HasMaxLength(200);

            this.Property(t => t.AfterFolderPath).HasMaxLength(2000);

            // IdentityName may be null here, and only its length is limited.
            this.Property(t => t.IdentityName).HasMaxLength(200);

            // Table & Column Mappings 
            this.ToTable(nameof(ActionHistoryEvaluationTemplate));

            this.Property(t => t.Id).HasColumnName(nameof(ActionHistoryEvaluationTemplate.Id));

            this.Property(t => t.EvaluationTemplateId).HasColumnName(nameof(ActionHistoryEvaluationTemplate.EvaluationTemplateId));

            this.Property(t => t.Name).HasColumnName(nameof(ActionHistoryEvaluationTemplate.Name));

            this.Property(t => t.EventType).HasColumnName(nameof(ActionHistoryEvaluationTemplate.EventType));

            this.Property(t => t.Time).HasColumnName(nameof(ActionHistoryEvaluationTemplate.Time));

            this.Property(t => t.BeforeValue).HasColumnName(nameof(ActionHistoryEvaluationTemplate.BeforeValue));

            // BeforeFolderId and AfterFolderId get no explicit constraint, so their nullability
            // comes from their CLR types.
            this.Property(t => t.BeforeFolderId).HasColumnName(nameof(ActionHistoryEvaluationTemplate.BeforeFolderId));

            this.Property(t => t.BeforeFolderPath).HasColumnName(nameof(ActionHistoryEvaluationTemplate.BeforeFolderPath));

            this.Property(t => t.AfterValue).HasColumnName(nameof(ActionHistoryEvaluationTemplate.AfterValue));

            this.Property(t => t.AfterFolderId).HasColumnName(nameof(ActionHistoryEvaluationTemplate.AfterFolderId));

            this.Property(t => t.AfterFolderPath).HasColumnName(nameof(ActionHistoryEvaluationTemplate.AfterFolderPath));

            this.Property(t => t.IdentityName).HasColumnName(nameof(ActionHistoryEvaluationTemplate.IdentityName));

            this.Property(t => t.IsImported).HasColumnName(nameof(ActionHistoryEvaluationTemplate.IsImported));
        }
    }
}
