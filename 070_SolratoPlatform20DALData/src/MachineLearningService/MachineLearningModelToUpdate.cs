using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    ///     Properties of the machine learning model to update
    /// </summary>
    public class MachineLearningModelToUpdate
    {
        /// <summary>
        ///     Type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods",
            Justification = "Matches name in database.")]
        public int Type { get; set; }

        /// <summary>
        ///     Model Training Data Maps
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Just a simple data class.")]
        public ICollection<MachineLearningModelTrainingDataMapToUpdate> ModelTrainingDataMaps { get; set; }
    }
}
