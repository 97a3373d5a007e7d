using System;

namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
    /// <summary>
    /// Combines properties needed for write access to the RunBrowseData or EvaluationBrowseData.
    /// </summary>
    public interface IBrowseDataItem
    {
        /// <summary>
        /// Gets the Id of the item.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the Id of the parent folder of the item.
        /// </summary>
        Guid FolderId { get; }

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets the description of the item.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the comment of the item.
        /// </summary>
        string Comment { get; }

        /// <summary>
        /// Gets the date of creation of the item.
        /// </summary>
        DateTimeOffset CreatedDate { get; }

        /// <summary>
        /// Gets the date the item was last modified.
        /// </summary>
        DateTimeOffset? ModifiedDate { get; }

        /// <summary>
        /// Gets the user-name of the user that last modified the item.
        /// </summary>
        string ModifiedByUserName { get; }

        string ModifiedByUserIdentityName { get; }

        /// <summary>
        /// Gets the user-name of the created of the item.
        /// </summary>
        string CreatedByUserName { get; }

        /// <summary>
        /// Gest the name of the software the item was created in.
        /// </summary>
        string SoftwareName { get; }

        /// <summary>
        /// Gets the version of the software the item was created in.
        /// </summary>
        string SoftwareVersion { get; }

        /// <summary>
        /// Gets the view-model type string to be used in generic parts of the UI like ItemsPanel.
        /// </summary>
        string TypeDisplayString { get; }
    }
}
