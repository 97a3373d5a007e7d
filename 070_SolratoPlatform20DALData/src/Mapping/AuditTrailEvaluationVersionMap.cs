/*
 * Maps AuditTrailEvaluationVersion entities to their own table, keyed by
 * AuditTrailEvaluationVersionId, with Action capped at 500 characters. Each row must point to one
 * EvaluationDataVersion through the pair EvaluationId and VersionNumber.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class AuditTrailEvaluationVersionMap : EntityTypeConfiguration<AuditTrailEvaluationVersion>
    {
        public AuditTrailEvaluationVersionMap()
        {
            // Primary Key
            HasKey(t => t.AuditTrailEvaluationVersionId);

            // Properties
            Property(t => t.Action)
                .HasMaxLength(500);

            // Table & Column Mappings
            ToTable("AuditTrailEvaluationVersion");
            Property(t => t.AuditTrailEvaluationVersionId).HasColumnName("AuditTrailEvaluationVersionId");
            Property(t => t.Action).HasColumnName("Action");
            // ActionDate has no rules. The relationship below makes EvaluationId and VersionNumber
            // a composite foreign key, and their order must match the key order of
            // EvaluationDataVersion.
            Property(t => t.ActionDate).HasColumnName("ActionDate");

            // Relationships
            this.HasRequired(f => f.EvaluationDataVersion)
                .WithMany(f => f.AuditTrailEvaluationVersions)
                .HasForeignKey(f => new {f.EvaluationId, f.VersionNumber});
        }
    }
}
