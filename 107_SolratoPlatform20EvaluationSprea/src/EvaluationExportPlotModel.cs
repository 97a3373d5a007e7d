using System;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    /// <summary>
    /// Provides an modifiable representation of a <see cref="EvaluationExportPlotEntity"/>.
    /// </summary>
    public class EvaluationExportPlotModel : EvaluationExportEvaluationItemBaseModel
    {
        #region Instance Properties

        /// <summary>
        /// Kept typed so IncludeAdjustments can reach the plot-specific field that the base class
        /// does not expose.
        /// </summary>
        private EvaluationExportPlotEntity Entity { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to include adjustments.
        /// </summary>
        public bool IncludeAdjustments
        {
            get => this.Entity.IncludeAdjustments;
            // Writes straight to the entity, so the change is persisted with the export.
            set => this.Entity.IncludeAdjustments = value;
        }

        #endregion Instance Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationExportPlotModel" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public EvaluationExportPlotModel(EvaluationExportPlotEntity entity)
            : base(entity)
        {
            this.Entity = entity;
        }

        #endregion Constructors

        #region Class Methods

        /// <summary>
        /// Creates a default entity.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <returns></returns>
        public static EvaluationExportPlotEntity CreateDefaultEntity(Guid itemId)
        {
            // New plot exports include adjustments unless the user turns it off.
            EvaluationExportPlotEntity entity = new EvaluationExportPlotEntity
            {
                IncludeAdjustments = true,
            };

            // The base defaults are applied after the plot-specific setting and take the item id
            // that links this export to its plot.
            AssignDefaults(entity, itemId);
            return entity;
        }

        #endregion Class Methods
    }
}
