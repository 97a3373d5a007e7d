using System;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    /// <summary>
    ///     Stores the data used when browsing evaluations.
    /// </summary>
    public class EvaluationBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        /// <summary>
        /// The interface Id and EvaluationId share the base Id field, so setting either one changes
        /// what both return.
        /// </summary>
        Guid IBrowseDataItemDal.Id => EvaluationId;

        /// <summary>
        ///     Gets the unique identifier of the evaluation.
        /// </summary>
        /// <value>
        ///     The unique evaluation identifier.
        /// </value>
        public Guid EvaluationId
        {
            // There is no separate field: the evaluation identifier is the protected Id from
            // BrowseDataDalBase. The factory always fills PublishedProcedureVersion, so it is
            // never null when created there.
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        ///     Gets the unique identifier of the published procedure used in the evaluation.
        /// </summary>
        /// <value>
        ///     The unique published procedure identifier.
        /// </value>
        public Guid? PublishedProcedureId { get; set; }

        /// <summary>
        ///     Gets the version number of the published procedure used in the evaluation.
        /// </summary>
        /// <value>
        ///     The published procedure version number.
        /// </value>
        public int? PublishedProcedureVersion { get; set; }

        /// <summary>
        ///     Gets the evaluation version number.
        /// </summary>
        /// <value>
        ///     The evaluation version number.
        /// </value>
        public int VersionNumber { get; set; }

        /// <summary>
        ///     Gets a value indicating whether this evaluation is a draft version.
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if this instance is draft; otherwise, <see langword="false" />.
        /// </value>
        public bool IsDraftVersion { get; set; }

        /// <summary>
        ///     Gets a value indicating whether this evaluation is a read only version.
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if this evaluation is a read only version; otherwise, <see langword="false" />.
        /// </value>
        public bool IsReadOnlyVersion { get; set; }

        /// <summary>
        /// Gets a value indicating whether this evaluation is a gxP evaluation
        /// </summary>
        /// <value>
        ///     <see langword="true" /> if the evaluation exists in the GxP data layer; otherwise, <see langword="false" />.
        ///</value>
        public bool IsGxPEvaluation { get; set; }

        /// <summary>
        ///     Gets the optional comment for this evaluation.
        /// </summary>
        /// <value>
        ///     The comment.
        /// </value>
        public string Comment { get; set; }
    }
}
