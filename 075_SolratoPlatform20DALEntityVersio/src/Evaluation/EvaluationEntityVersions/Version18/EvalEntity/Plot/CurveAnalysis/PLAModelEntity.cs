using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// Represents the <see cref="PlaModelEntity"/> class.
    /// </summary>
    public class PlaModelEntity : CurveAnalysisModelEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaModelEntity"/> class.
        /// </summary>
        public PlaModelEntity()
        {
            // These defaults describe a new model: relative potency as a percentage factor, no
            // normalization, and a common fit rather than individual fits. IndividualFit and
            // CommonFit are two separate flags, and nothing here keeps them exclusive, so a loaded
            // document may set both or neither. Any reader of these flags has to handle all four
            // combinations.
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            IndividualFit = false;
            CommonFit = true;
            // The setting list and both column sets start empty rather than null, so a freshly
            // built model can be walked without null checks. A deserializer that skips this
            // constructor can still leave any of them null.
            SettingModels = new List<PlaSettingsModelEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }

        /// <summary>
        /// Gets or sets the setting models.
        /// </summary>
        /// <value>The setting models.</value>
        public List<PlaSettingsModelEntity> SettingModels { get; set; }

        /// <summary>
        /// Gets or sets if curves are fitted individually (default == false).
        /// </summary>
        /// <value>Setting to enable individualFit.</value>
        public bool IndividualFit { get; set; }

        /// <summary>
        /// Gets or sets if curves are fitted commonly (default == true).
        /// </summary>
        /// <value>Setting to enable commonFit.</value>
        public bool CommonFit { get; set; }

        /// <summary>
        /// Gets or sets the result columns.
        /// </summary>
        /// <value>The result columns.</value>
        public ColumnsEntity ResultColumns { get; set; }

        /// <summary>
        /// Gets or sets the setting columns.
        /// </summary>
        /// <value>The setting columns.</value>
        public ColumnsEntity SettingColumns { get; set; }
    }
}
