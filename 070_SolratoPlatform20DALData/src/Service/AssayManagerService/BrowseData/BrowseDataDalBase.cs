using System;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    /// <summary>
    ///     Stores the data used when browsing any type of item.
    /// </summary>
    public abstract class BrowseDataDalBase
    {
        /// <summary>
        ///     Gets the identifier of the browse data item.
        /// </summary>
        /// <value>
        ///     The unique identifier.
        /// </value>
        protected Guid Id { get; set; }

        /// <summary>
        ///     Gets the unique identifier of the folder to which the item belongs.
        /// </summary>
        /// <value>
        ///     The folder's unique identifier.
        /// </value>
        public Guid FolderId { get; set; }

        /// <summary>
        ///     Gets the name of the browse data item.
        /// </summary>
        /// <value>
        ///     The item's name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        ///     Gets the description of the browse data item.
        /// </summary>
        /// <value>
        ///     The item's description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        ///     Gets the date on which the item was created.
        /// </summary>
        /// <value>
        ///     The date on which the item was created.
        /// </value>
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        ///     Gets the date on which the item was last modified.
        /// </summary>
        /// <value>
        ///     The date on which the item was last modified.
        /// </value>
        public DateTimeOffset? ModifiedDate { get; set; }

        /// <summary>
        ///     Gets the user who last modified the item.
        /// </summary>
        /// <value>
        ///     The last editor.
        /// </value>
        public SolratoUser ModifiedByUser { get; set; }

        /// <summary>
        ///     Gets the user who created the item.
        /// </summary>
        /// <value>
        ///     The item's creator.
        /// </value>
        public SolratoUser CreatedByUser { get; set; }

        /// <summary>
        ///     Gets the name of the software responsible for handling the data in the item.
        /// </summary>
        /// <value>
        ///     The software name.
        /// </value>
        public string SoftwareName { get; set; }

        /// <summary>
        ///     Gets the version of the software responsible for handling the data in the
        ///     item.
        /// </summary>
        /// <value>
        ///     The software version.
        /// </value>
        public string SoftwareVersion { get; set; }
    }
}
