using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Model holding start and end range of x axis that a curve fit is applied.
    /// </summary>
    public class ExpressionBoundsEntity
    {
        /// <summary>
        /// Gets or sets the start value of the range.
        /// </summary>
        public double XMin { get; set; }

        /// <summary>
        /// Gets or sets the end value of the range.
        /// </summary>
        public double XMax { get; set; }
    }
}
