using System;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    /// <summary>
    /// Provides an modifiable representation of a <see cref="EvaluationExportSensorgramEntity"/>.
    /// </summary>
    public class EvaluationExportSensorgramModel : EvaluationExportEvaluationItemBaseModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationExportSensorgramModel" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public EvaluationExportSensorgramModel(EvaluationExportSensorgramEntity entity) : base(entity)
        {
        }

        #endregion Constructors

        #region Class Methods

        /// <summary>
        /// Creates a default entity.
        /// </summary>
        /// <returns></returns>
        public static EvaluationExportSensorgramEntity CreateDefaultEntity(Guid itemId)
        {
            // Only the base defaults apply; the item id ties this export to one sensorgram.
            EvaluationExportSensorgramEntity entity = new EvaluationExportSensorgramEntity();
            // Sets the shared base defaults and the item id.
            AssignDefaults(entity, itemId);
            return entity;
        }

        #endregion Class Methods
    }
}
