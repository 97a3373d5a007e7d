using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{
    /// <summary>
    /// A named prediction model with its versions and the user labels of its result categories.
    /// </summary>
    [Serializable]
    public class PredictionModel
    {
        public PredictionModel()
        {
            PredictionModelVersions = new List<PredictionModelVersion>();
            ClassificationNames = new List<ClassificationName>();
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public PredictionModelApplicationType ApplicationType { get; set; }

        /// <summary>
        /// Version of the application type's category list (see ClassificationNamesFactory).
        /// </summary>
        public int ApplicationVersion { get; set; }

        public int CompatibilityVersion { get; set; }
        public bool IsReadOnly { get; set; }

        public virtual ICollection<PredictionModelVersion> PredictionModelVersions { get; set; }
        public virtual ICollection<ClassificationName> ClassificationNames { get; set; }
    }
}
