using System;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    /// <summary>
    /// Identifies an externally supplied classification type and Application Version int together to serve as key in a dictionary. Names are stored per model, so cannot be part of the key.
    /// </summary>
    internal readonly struct ClassificationTypeAndApplicationVersionKey : IEquatable<ClassificationTypeAndApplicationVersionKey>
    {
        /// <summary>
        /// Assume that these numbers do not change over time, so that query does not need to be cached again after an Application Version update.
        /// </summary>
        /// <remarks>
        /// The client never shows the numbers to the user.
        /// </remarks>
        public PredictionModelClassificationType ClassificationType { get; }

        /// <summary>
        /// The serailized application version. Globally fixed once writted. From devices that do not support Machine Learning Intelligent analysis yet, this defaults to zero.
        /// </summary>
        public int ApplicationVersion { get; }

        /// <summary>
        /// An application version of zero is a valid key value for devices without machine learning
        /// support.
        /// </summary>
        public ClassificationTypeAndApplicationVersionKey(PredictionModelClassificationType classificationType, int applicationVersion)
        {
            ClassificationType = classificationType;
            ApplicationVersion = applicationVersion;
        }

        public bool Equals(ClassificationTypeAndApplicationVersionKey other)
        {
            // Both parts must match; the same type under another application version is a separate
            // key.
            return ClassificationType == other.ClassificationType && ApplicationVersion == other.ApplicationVersion;
        }

        public override bool Equals(object? obj)
        {
            return obj is ClassificationTypeAndApplicationVersionKey && Equals((ClassificationTypeAndApplicationVersionKey) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The enum is cast to int so its value feeds the hash; e.g. type 2 and version 5
                // give (2 * 397) ^ 5 = 794 ^ 5 = 799.
                return ((int) ClassificationType * 397) ^ ApplicationVersion;
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "ClassificationType={0} ApplicationVersion={1}", ClassificationType, ApplicationVersion);
        }
    }
}
