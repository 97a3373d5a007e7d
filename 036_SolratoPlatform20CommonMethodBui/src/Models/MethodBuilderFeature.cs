/*
 * Wraps a MethodBuilderFeatureValue as a Feature and gets its display text by casting the stored
 * FeatureValue back to that enum.
 */
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class MethodBuilderFeature : Feature
    {
        public MethodBuilderFeature(MethodBuilderFeatureValue featureValue) : base(featureValue)
        {            
        }
        
        public override string ToDisplayString()
        {
            return ((MethodBuilderFeatureValue)FeatureValue).ToDisplayString();
        }        
    }
}
