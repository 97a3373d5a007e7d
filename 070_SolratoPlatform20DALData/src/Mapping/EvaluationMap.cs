/*
 * Maps Evaluation to the EVALUATION table, links it many-to-many with Run, and requires a Folder
 * for each evaluation.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class EvaluationMap : EntityTypeConfiguration<Evaluation>
    {
        public EvaluationMap()
        {
            this.HasKey(t => t.EvaluationId);

            this.Property(t => t.Name).IsRequired().HasMaxLength(100);
            // This 8-byte row version acts as a concurrency token: the database sets it, and
            // saving fails when the stored value has changed since loading.
            this.Property(t => t.RowVersion).IsFixedLength().HasMaxLength(8).IsRowVersion();

            this.ToTable("EVALUATION");
            this.Property(t => t.EvaluationId).HasColumnName("EVALUATIONID");
            this.Property(t => t.Name).HasColumnName("NAME");
            this.Property(t => t.RowVersion).HasColumnName("ROWVERSION");
            this.Property(t => t.IsGxpMode).HasColumnName("IsGxpMode");

            // RUNEVALUATIONMAP holds one row per evaluation-run pair, with this entity's id as the
            // left key and the Run's id as the right key.
            this.HasMany(t => t.Runs)
                .WithMany(t => t.Evaluations)
                .Map(m =>
                    {
                        m.ToTable("RUNEVALUATIONMAP");
                        m.MapLeftKey("EVALUATIONID");
                        m.MapRightKey("RUNID");
                    });

            this.HasRequired(t => t.Folder)
                .WithMany(t => t.Evaluations)
                .Map(t => t.MapKey("FOLDERID"));
        }
    }
}
