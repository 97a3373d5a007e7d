using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.BlankSubtraction;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveSubtraction
{
    /// <summary>
    /// Model for curve subtraction settings.
    /// </summary>
    public class CurveSubtractionEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveSubtractionEntity"/> class.
        /// </summary>
        public CurveSubtractionEntity()
        {
            // A freshly built instance therefore means no subtraction. The blank and cycle
            // settings stay null until they are assigned, so readers of this entity must handle
            // null for both.
            this.CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        /// <summary>
        /// Gets or sets the curve subtraction mode.
        /// </summary>
        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

        /// <summary>
        /// Gets or sets the blank subtraction settings entity.
        /// </summary>
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

        /// <summary>
        /// Gets or sets the cycle subtraction settings entity.
        /// </summary>
        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }
}
