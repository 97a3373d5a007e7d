/*
 * Maps AuditTrailEvaluation entities to the AuditTrailEvaluation table, keyed by
 * AuditTrailEvaluationId, with Action capped at 500 characters. Each row must belong to one
 * EvaluationData, referenced through the EvaluationId property.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class AuditTrailEvaluationMap : EntityTypeConfiguration<AuditTrailEvaluation>
    {
        public AuditTrailEvaluationMap()
        {
            // Primary Key
            HasKey(t => t.AuditTrailEvaluationId);

            // Properties
            Property(t => t.Action)
                .HasMaxLength(500);

            // Table & Column Mappings
            ToTable("AuditTrailEvaluation");
            Property(t => t.AuditTrailEvaluationId).HasColumnName("AuditTrailEvaluationId");
            Property(t => t.Action).HasColumnName("Action");
            // ActionDate has no required or length rule, so its nullability follows the property
            // type.
            Property(t => t.ActionDate).HasColumnName("ActionDate");

            // Relationships
            HasRequired(f => f.EvaluationData)
                .WithMany(f => f.AuditTrailEvaluations)
                .HasForeignKey(f => f.EvaluationId);
        }
    }
}
