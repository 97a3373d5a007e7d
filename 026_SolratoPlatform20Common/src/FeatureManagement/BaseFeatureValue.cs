namespace Solrato.Platform20.Common.FeatureManagement
{
    public enum BaseFeatureValue
    {
        /// <summary>
        /// The feature value that is always present, with no license tied to it.
        /// </summary>
        Base = 0,

        /// <summary>
        /// Other names callers use for the base package.
        /// </summary>
        BaseFeature = Base,
        CoreSolratoInsightSoftware = Base,
        NONE = Base
    }
}
