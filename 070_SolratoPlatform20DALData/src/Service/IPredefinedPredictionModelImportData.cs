using System;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Provides the root access points for importing predefined files from a CSV file.
    /// </summary>
    public interface IPredefinedPredictionModelImportData
    {
        /// <summary>
        /// Identifies the predefined prediction model this data belongs to.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Returns the raw content to import.
        /// </summary>
        byte[] FetchData();
    }
}
