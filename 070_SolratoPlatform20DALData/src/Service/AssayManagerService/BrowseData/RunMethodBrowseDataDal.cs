using System;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    /// <summary>
    ///     Stores the data used when browsing control methods.
    /// </summary>
    public class RunMethodBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        /// <summary>
        /// The interface Id is RunMethodId, which is backed by the base Id field.
        /// </summary>
        Guid IBrowseDataItemDal.Id => RunMethodId;

        /// <summary>
        ///     Gets the unique identifier of the control method.
        /// </summary>
        /// <value>
        ///     The control method's unique identifier.
        /// </value>
        public Guid RunMethodId
        {
            // Stored in the base Id. State is not set by CreateRunMethodBrowseDataDal and stays
            // null, and CompatibilityInstrumentType is Unknown when the search result has none.
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        ///     Gets the control method state.
        /// </summary>
        /// <value>
        ///     The control method state.
        /// </value>
        public byte? State { get; set; }

        /// <summary>
        ///     Gets the type of the control method.
        /// </summary>
        /// <value>
        ///     The type of the control method.
        /// </value>
        public MethodTemplateType MethodTemplateType { get; set; }

        /// <summary>
        /// Gets the type of the compatibility instrument.
        /// </summary>
        /// <value>
        /// The type of the compatibility instrument.
        /// </value>
        public InstrumentType CompatibilityInstrumentType { get; set; }
    }
}
