using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Class holding the information of a chart caption.
    /// </summary>
    public class ChartCaptionEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the system caption should be shown or not.
        /// </summary>
        /// <value><c>true</c> if system caption shown; otherwise, <c>false</c>.</value>
        public bool IsSystemCaptionShown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the custom caption should be shown or not.
        /// </summary>
        /// <value><c>true</c> if custom caption shown; otherwise, <c>false</c>.</value>
        public bool IsCustomCaptionShown { get; set; }

        /// <summary>
        /// Gets or sets the custom caption.
        /// </summary>
        /// <value>The custom caption.</value>
        public string CustomCaption { get; set; }
    }
}
