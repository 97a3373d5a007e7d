using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    /// <summary>
    /// Shared read-only view of a browsable item; ModifiedDate is nullable and stays null for an
    /// item that was never modified.
    /// </summary>
    public interface IBrowseDataItemDal
    {
        /// <summary>
        /// Name of the data item
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Description of the data item
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Identifier of the data item
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Folder identifier of the data item
        /// </summary>
        Guid FolderId { get; }

        /// <summary>
        /// Created date of the data item
        /// </summary>
        DateTimeOffset CreatedDate { get; }

        /// <summary>
        /// Modified date of the data item
        /// </summary>
        DateTimeOffset? ModifiedDate { get; }

        /// <summary>
        /// Created by user information
        /// </summary>
        SolratoUser CreatedByUser { get; }

        /// <summary>
        /// Modified by user information
        /// </summary>
        SolratoUser ModifiedByUser { get; }

        /// <summary>
        /// Gets software name
        /// </summary>
        string SoftwareName { get; }

        /// <summary>
        /// Software version as text, paired with SoftwareName.
        /// </summary>
        string SoftwareVersion { get; }
    }
}
