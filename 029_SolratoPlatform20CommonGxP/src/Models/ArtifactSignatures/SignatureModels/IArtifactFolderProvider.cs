/*
 * Contract for resolving a folder path string for a browse data item.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;

namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels
{
    public interface IArtifactFolderProvider
    {
        string FolderPath(IBrowseDataItem browseDataItem);
    }
}
