using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// The relative potency information for the report points.
    /// </summary>
    /// <remarks>
    /// New added entity.
    /// </remarks>
    public class Ec50ModelEntity : CurveAnalysisModelEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ec50ModelEntity"/> class.
        /// </summary>
        public Ec50ModelEntity()
        {
            // Overrides the base class default so EC50 results are reported as a factor in percent
            // unless changed.
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            // Results start out without normalization.
            Normalize = NormalizationTypeDal.None;
            // Empty, not null, so code can iterate over the groups and add to them without a
            // check.
            Groups = new List<Ec50GroupEntity>();
            // The result grid and settings grid each get their own ColumnsEntity instance.
            // Changing one does not affect the other.
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }

        /// <summary>
        /// Gets or sets the grouped result entities.
        /// </summary>
        public List<Ec50GroupEntity> Groups { get; set; }



        /// <summary>
        /// Gets or sets the columns info of the ResultColumns of the EC50 dialog.
        /// </summary>
        public ColumnsEntity ResultColumns { get; set; }

        /// <summary>
        /// Gets or sets the columns info of the Settings of the EC50 dialog.
        /// </summary>
        public ColumnsEntity SettingColumns { get; set; }
    }
}
