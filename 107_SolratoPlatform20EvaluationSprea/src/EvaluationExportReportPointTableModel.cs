using System;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    /// <summary>
    /// Provides an modifiable representation of a <see cref="EvaluationExportReportPointTableEntity"/>.
    /// </summary>
    public class EvaluationExportReportPointTableModel : EvaluationExportBaseModel
    {
        #region Constructors

        /// <summary>
        /// Name shown for this section in the export.
        /// </summary>
        public const string ExportItemName = "Report point table";

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationExportReportPointTableModel" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public EvaluationExportReportPointTableModel(EvaluationExportReportPointTableEntity entity) : base(entity)
        {
        }

        #endregion Constructors

        #region Instance Methods

        /// <summary>
        /// Creates the default entity.
        /// </summary>
        /// <returns></returns>
        public static EvaluationExportReportPointTableEntity CreateDefaultEntity()
        {
            EvaluationExportReportPointTableEntity entity = new EvaluationExportReportPointTableEntity();
            // Guid.Empty as item id since the report point table is one per evaluation, not per
            // item.
            AssignDefaults(entity, Guid.Empty);
            return entity;
        }

        #endregion Instance Methods
    }
}
