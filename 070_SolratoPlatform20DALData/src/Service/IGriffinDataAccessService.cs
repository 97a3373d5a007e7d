using System;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// This service skin provides methods needed for Griffin Annotations, i.e. create folder internally if not exists, get folder id.  
    /// It is not stateful. Instances may be re-used by multiple threads. No specific thread affinity is recommended.
    /// </summary>
    /// <remarks>
    /// Every service version must create one instance of this class.
    /// When updating to a new service version, all classes in the inheritance chain must be updated.
    /// The most easy way approach is to create a family of derived classes at once that comprise a complete
    /// and consistent service implementation for a certain version. This class family will use the service
    /// factory as root.
    /// </remarks>
    public interface IGriffinDataAccessService : IDisposable
    {
        /// <summary>
        /// Gets the existing folder previously created or creates a new folder with the given folderPath.
        /// </summary>
        /// <param name="folderPath">The directory path of the folder</param>
        /// <returns>The id for the folder.</returns>
        Guid GetOrCreateFolder(string folderPath);

        /// <summary>
        /// Gets the folder Id using the given folderPath.
        /// </summary>
        /// <param name="folderPath">The directory path of the folder</param>
        /// <returns> The id for the folder else empty guid.</returns>
        Guid GetFolderId(string folderPath);
    }
}
