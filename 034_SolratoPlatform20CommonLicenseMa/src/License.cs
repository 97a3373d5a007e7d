namespace Solrato.Platform20.Common.LicenseManager
{
    /// <summary>
    /// Each member needs a SolratoLicense in AllLicenses, or the implicit conversion to it throws.
    /// </summary>
    public enum License
    {
        BasePackage,
        ExtendedPackage,
        ConcentrationAnalysisPackage,
        GxpPackage,
        EpitopeBinningPackage,
        MachineLearning,
        DataIntegration,
        BetaFeatures,
        ServiceMode,
        Griffin
    }
}
