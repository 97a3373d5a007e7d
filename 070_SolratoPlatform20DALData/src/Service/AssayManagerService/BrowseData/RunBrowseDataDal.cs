using System;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    /// <summary>
    ///     Stores the data used when browsing runs.
    /// </summary>
    public class RunBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        /// <summary>
        /// The interface Id returns RunId, which is the base Id field, so the two never differ.
        /// </summary>
        Guid IBrowseDataItemDal.Id => RunId;

        /// <summary>
        ///     Gets the run identifier.
        /// </summary>
        /// <value>
        ///     The run identifier.
        /// </value>
        public Guid RunId
        {
            // Stored in the base Id. InstrumentType and InstrumentId are non-nullable here because
            // the factory throws rather than creating a run summary without them.
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        ///     Gets the run's instrument type.
        /// </summary>
        /// <value>The run's instrument type.</value>
        public InstrumentType InstrumentType { get; set; }

        /// <summary>
        ///     Gets the run's instrument identifier.
        /// </summary>
        /// <value>The run's instrument identifier.</value>
        public int InstrumentId { get; set; }

        /// <summary>
        ///     Gets the identifier of the published procedure used in this run.
        /// </summary>
        /// <value>
        ///     The identifier of the published procedure or <see langword="null" />
        ///     if no published procedure was used.
        /// </value>
        public Guid? PublishedProcedureId { get; set; }

        /// <summary>
        ///     Gets the version number of the published procedure used in this run.
        /// </summary>
        /// <value>
        ///     The version number of the published procedure.
        /// </value>
        public int PublishedProcedureVersion { get; set; }

        /// <summary>
        ///     Gets the current run state.
        /// </summary>
        /// <value>The run's state.</value>
        public string RunState { get; set; }

        /// <summary>
        /// Gets a value indicating whether or not gets the state of being done.
        /// </summary>
        /// <value><see langword="true" /> if the run is done.</value>
        public bool IsDone { get; set; }

        /// <summary>
        ///     Gets the run type.
        /// </summary>
        /// <value>The run type.</value>
        public RunTypeBrowseDataDal RunType { get; set; }
    }
}
