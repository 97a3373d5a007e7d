using System;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    /// <summary>
    /// Provides an modifiable representation of a <see cref="EvaluationExportPropertiesEntity"/>.
    /// </summary>
    public class EvaluationExportPropertiesModel : EvaluationExportBaseModel
    {
        #region Constructors

        /// <summary>
        /// Name shown for this section; properties are not tied to an evaluation item.
        /// </summary>
        public const string ExportItemName = "Properties";

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationExportPropertiesModel" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public EvaluationExportPropertiesModel(EvaluationExportPropertiesEntity entity) : base(entity)
        {
        }

        #endregion Constructors

        #region Instance Methods

        /// <summary>
        /// Creates the default entity.
        /// </summary>
        /// <returns></returns>
        public static EvaluationExportPropertiesEntity CreateDefaultEntity()
        {
            EvaluationExportPropertiesEntity entity = new EvaluationExportPropertiesEntity();
            // Guid.Empty as item id because this section belongs to the whole evaluation, not to
            // one item.
            AssignDefaults(entity, Guid.Empty);
            return entity;
        }

        #endregion Instance Methods
    }
}
