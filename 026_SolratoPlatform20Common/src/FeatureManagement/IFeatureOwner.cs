using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.FeatureManagement
{
    /// <summary>
    /// Implement this interface if the class is an owner for one or more Feature instances.
    /// </summary>
    public interface IFeatureOwner
    {
        /// <summary>
        /// Get the features used by this feature owner. For example:
        /// 
        /// <![CDATA[
        ///     
        ///     public IEnumerable<Feature> GetUsedFeatures()
        ///     {
        ///
        ///         var features = new List<Feature>(methodSteps.Count + 1);
        ///
        ///         foreach (MethodStep methodStep in methodSteps)
        ///             features.Add(methodStep.Feature);
        ///
        ///         // A method may always have a default feature that is separately noted per dialog
        ///         features.Add(DefaultFeature);
        /// 
        ///         return features;
        ///     }
        /// ]]>
        /// </summary>
        /// <returns>Enumerable of features.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        IEnumerable<Feature> GetUsedFeatures();
    }
}
