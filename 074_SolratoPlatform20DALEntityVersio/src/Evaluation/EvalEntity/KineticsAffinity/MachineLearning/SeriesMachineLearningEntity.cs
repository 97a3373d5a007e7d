namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning
{
    using System.Collections.Generic;

    /// <summary>
    /// Series Machine LearningEntity. Handles all series machine learning information
    /// </summary>
    public class SeriesMachineLearningEntity
    {
        /// <summary>
        /// Gets or sets classifications.
        /// </summary>
        public SeriesClassificationsEntity Classifications { get; set; }

        /// <summary>
        /// Gets or sets expectedRmax.
        /// </summary>
        public double? ExpectedRmax { get; set; }
        /// <summary>
        /// Gets or sets acceptanceCertainty.
        /// </summary>
        public double? AcceptanceCertainty { get; set; }
        /// <summary>
        /// Gets or sets baselineDifference.
        /// </summary>
        public double? BaselineDifference { get; set; }

        /// <summary>
        /// Gets or sets kdFittedRmaxDividedByKdConstantRmax.
        /// </summary>
        public double? KdFittedRmaxDividedByKdConstantRmax { get; set; }
    }

    /// <summary>
    /// Series Classifications Entity. Handles all series classification information
    /// </summary>
    public class SeriesClassificationsEntity
    {
        /// <summary>
        /// Gets or sets classifications.
        /// </summary>
        public List<ClassificationTypeDal> Classifications { get; set; }
    }
}
