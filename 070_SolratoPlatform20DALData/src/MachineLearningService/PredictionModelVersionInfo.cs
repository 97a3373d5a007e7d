using System;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    ///     PredictionModelVersion Info
    /// </summary>
    public class PredictionModelVersionInfo
    {
        /// <summary>
        ///     version
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        ///     created date
        /// </summary>
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        ///     Created by
        /// </summary>
        public string CreatedByUser { get; set; }

        /// <summary>
        ///     Comment
        /// </summary>
        public string Comment { get; set; }
    }
}
