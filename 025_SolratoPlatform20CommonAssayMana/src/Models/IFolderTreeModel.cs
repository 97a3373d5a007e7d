using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.DAL.Entity.Interfaces;

namespace Solrato.Platform20.Common.AssayManagement.Models
{
    /// <summary>
    /// Describes the type of an item of a folder
    /// </summary>
    public enum FolderItemType
    {
        /// <summary>
        /// A Method
        /// </summary>
        Method,
        /// <summary>
        /// A procedure
        /// </summary>
        Procedure,
        /// <summary>
        /// A run
        /// </summary>
        Run,
        /// <summary>
        /// An evaluation
        /// </summary>
        Evaluation
    }

    /// <summary>
    /// Implementors of this interface provide folder data.
    /// </summary>
    public interface IFolderTreeModel
    {
        /// <summary>
        /// Gets the list of root folders
        /// </summary>
        List<IFolder> RootFolders { get; }
    }
}
