using System.IO;

namespace Solrato.Platform20.Common.Export.File
{
    /// <summary>
    /// The interface for data that can be exported.
    /// </summary>
    public interface IDataExport
    {
        /// <summary>
        /// Saves the sensor gram data to the stream.
        /// </summary>
        /// <param name="stream">The target where to save the data.</param>
        void SaveTo(Stream stream);
    }
}
