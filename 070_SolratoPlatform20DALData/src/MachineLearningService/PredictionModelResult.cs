using System;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    ///     Prediction model info
    /// </summary>
    public class PredictionModelResult
    {
        /// <summary>
        ///     id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        ///     name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Application type
        /// </summary>
        public PredictionModelApplicationType ApplicationType { get; set; }

        /// <summary>
        ///     modified date
        /// </summary>
        public DateTimeOffset ModifiedDate { get; set; }

        /// <summary>
        ///     Modified by
        /// </summary>
        public string ModifiedByUser { get; set; }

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
        ///     Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///     Is read only
        /// </summary>
        public bool IsReadOnly { get; set; }
    }
}
