/*
 * Maps FeatureForEvaluation to its table and links each feature, many-to-many, to evaluation data,
 * evaluation data versions, evaluation templates and template versions, each through its own join
 * table.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    using System;
    using System.Data.Entity.ModelConfiguration;

    public class FeatureForEvaluationMap : EntityTypeConfiguration<FeatureForEvaluation>
    {
        public FeatureForEvaluationMap()
        {
            // Primary Key
            HasKey(t => t.FeatureId);

            // Table & Column Mappings
            ToTable("FeatureForEvaluation");
            Property(t => t.FeatureId).HasColumnName("FeatureId");
            Property(t => t.Type).HasColumnName("Type");
            Property(t => t.Value).HasColumnName("Value");

            // Relationships
            HasMany(t => t.EvaluationDatas)
                .WithMany(t => t.Features)
                .Map(m =>
                {
                    m.ToTable("FeatureToEvaluationDataMap");
                    m.MapLeftKey("FeatureId");
                    m.MapRightKey("EvaluationId");
                });
            HasMany(t => t.EvaluationDataVersions)
                .WithMany(t => t.Features)
                .Map(m =>
                {
                    m.ToTable("FeatureToEvaluationDataVersionMap");
                    m.MapLeftKey("FeatureId");
                    // Two right columns because EvaluationDataVersion has a composite key; they
                    // follow its key order, EvaluationId then VersionNumber, otherwise each join
                    // column would pair with the wrong part of that key.
                    m.MapRightKey("EvaluationId", "VersionNumber");
                });
            HasMany(t => t.EvaluationTemplates)
                .WithMany(t => t.FeatureValues)
                .Map(m =>
                {
                    m.ToTable("FeatureToEvaluationTemplateMap");
                    m.MapLeftKey("FeatureId");
                    m.MapRightKey("EvaluationTemplateId");
                });
            HasMany(t => t.EvaluationTemplateVersions)
                .WithMany(t => t.FeatureValues)
                .Map(m =>
                {
                    m.ToTable("FeatureToEvaluationTemplateVersionMap");
                    m.MapLeftKey("FeatureId");
                    m.MapRightKey("EvaluationTemplateVersionId");
                });
        }
    }
}
