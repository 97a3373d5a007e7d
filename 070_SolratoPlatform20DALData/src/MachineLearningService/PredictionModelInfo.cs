using System;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    ///     Prediction Model Info
    /// </summary>
    public class PredictionModelInfo
    {
        /// <summary>
        ///     The id of the prediction model
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        ///     The name of the prediction model
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     The description of the prediction model
        /// </summary>
        public string Description { get; set; }
    }
}
