using System;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    ///     Prediction model version info
    /// </summary>
    public class PredictionModelVersionResult
    {
        /// <summary>
        ///     Prediction model id
        /// </summary>
        public Guid PredictionModelId { get; set; }

        /// <summary>
        ///     version
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        ///     Created by
        /// </summary>
        public string CreatedByUser { get; set; }

        /// <summary>
        ///     created date
        /// </summary>
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        ///     Comment
        /// </summary>
        public string Comment { get; set; }
    }
}
