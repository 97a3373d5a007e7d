using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Template model for <see cref="EvaluationExportBaseModel"/>
    /// </summary>
    public abstract class EvaluationExportBaseTemplateModel
    {
        #region Instance Properties

        /// <summary>
        /// Gets or sets the export item id.
        /// </summary>
        /// <value>
        /// The export item id.
        /// </value>
        public Guid ItemId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [export item shall be included].
        /// </summary>
        /// <value>
        /// <c>true</c> if [export item shall be included]; otherwise, <c>false</c>.
        /// </value>
        public bool IsIncluded { get; set; }

        #endregion Instance Properties
    }
}
