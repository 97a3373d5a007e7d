/*
 * Feature for a BaseFeatureValue, showing the text that value's display extension returns.
 */
namespace Solrato.Platform20.Common.FeatureManagement
{
    public class BaseFeature : Feature
    {
        public BaseFeature(BaseFeatureValue featureValue) : base(featureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((BaseFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
