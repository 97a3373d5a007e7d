using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MachineLearning;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning
{
    /// <summary>
    /// Represents the <see cref="BlsMachineLearningEntity"/> class.
    /// </summary>
    public partial class BlsMachineLearningEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BlsMachineLearningEntity"/> class.
        /// </summary>
        public BlsMachineLearningEntity()
        {
            // By default only the adjusted curves are shown; reference and ghost curves stay
            // hidden until switched on.
            ShowAdjustedCurves = true;
            ShowReferenceCurves = false;
            ShowGhostCurves = false;
            // The classification list starts empty. MachineLearningSettingsEntity is not set here
            // and stays null until assigned.
            BlsClassifications = new List<BlsClassificationEntity>();
        }

        /// <summary>
        /// Gets or sets the machine learning settings.
        /// </summary>
        /// <value>The BLS machine learning settings entity.</value>
        public MachineLearningSettingsEntity MachineLearningSettingsEntity { get; set; }

        /// <summary>
        /// Gets or sets the show ghost curves.
        /// </summary>
        /// <value>The show ghost curves.</value>
        public bool ShowGhostCurves { get; set; }

        /// <summary>
        /// Gets or sets the show reference curves.
        /// </summary>
        /// <value>The show reference curves.</value>
        public bool ShowReferenceCurves { get; set; }

        /// <summary>
        /// Gets or sets the show adjusted curves.
        /// </summary>
        /// <value>The show adjusted curves.</value>
        public bool ShowAdjustedCurves { get; set; }

        /// <summary>
        /// Gets or sets the bls classifications of the <see cref="BlsMachineLearningEntity"/>.
        /// </summary>
        /// <value>The BLS classifications.</value>
        public List<BlsClassificationEntity> BlsClassifications { get; set; }
    }
}
