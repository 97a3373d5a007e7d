using System;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    /// <summary>
    ///     Stores the data used when browsing published procedures.
    /// </summary>
    public class PublishedProcedureBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        /// <summary>
        /// The interface Id and PublishedProcedureId read and write the same base Id field.
        /// </summary>
        Guid IBrowseDataItemDal.Id => PublishedProcedureId;

        /// <summary>
        ///     Gets the unique identifier of the published procedure.
        /// </summary>
        /// <value>
        ///     The unique identifier.
        /// </value>
        public Guid PublishedProcedureId
        {
            // Stored in the base Id. The factory sets this from the procedure itself, while the
            // version-related fields come from its highest version.
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        ///     Gets the version number of the published procedure.
        /// </summary>
        /// <value>
        ///     The version number.
        /// </value>
        public int? PublishedProcedureVersion { get; set; }

        /// <summary>
        ///     Gets the effective date of the published procedure.
        /// </summary>
        /// <value>
        ///     The effective date.
        /// </value>
        public DateTimeOffset? EffectiveDate { get; set; }

        /// <summary>
        ///     Gets the compatibility instrument type.
        /// </summary>
        /// <value>
        ///     The compatibility instrument type.
        /// </value>
        public InstrumentType CompatibilityInstrumentType { get; set; }
    }
}
