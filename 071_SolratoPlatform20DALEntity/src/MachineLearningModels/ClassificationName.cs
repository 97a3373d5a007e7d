/*
 * One classification slot of a prediction model, holding its position, its type and an optional
 * user-given name and purpose, and linked to its model by both PredictionModelId and the
 * PredictionModel reference.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{
    [Serializable]
    public class ClassificationName
    {
        /// <summary>
        /// Length limits for UserDefinedName and UserDefinedPurpose; nothing in this class enforces
        /// them.
        /// </summary>
        public const int ClassificationNameMaxLength = 100;
        public const int ClassificationPurposeMaxLength = 500;

        public int ClassificationIndex { get; set; }

        public PredictionModelClassificationTypeDal ClassificationType { get; set; }

        public Guid Id { get; set; }

        public Guid PredictionModelId { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] RowVersion { get; set; }

        public string UserDefinedName { get; set; }

        public string UserDefinedPurpose { get; set; }

        public PredictionModel PredictionModel { get; set; }
    }
}
