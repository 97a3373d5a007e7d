using System.Collections.Generic;

namespace Solrato.Platform20.Common.LicenseManager
{
#if REPEATED_DEFINITION
    #region Enums
    /// <summary>
    /// Adding a member requires entries in the emulator's key tables and in both converter maps, or
    /// lookups there throw or return null.
    /// </summary>
    public enum License
    {
        BasePackage,
        ExtendedPackage,
        ConcentrationAnalysisPackage,
        GxpPackage,
        EpitopeBinningPackage,
        DataIntegration,
        MachineLearning
    }
    #endregion
#endif

    #region Interfaces
    public interface ILogonLicenseManager
    {
        IEnumerable<License> CheckedOutLicenses();
        bool CheckOutLicenses(ICollection<License> licenses);
        bool SaveConfig(List<License> licenses);
        bool ConnectedToServer();
        string ServerName { get;}
        bool IsAllowedToEditLicenseSettings { get; }
        LicenseUsageInfo GetLicenseUsageInfo(License license);
        IEnumerable<string> GetCurrentUsersOfLicense(License license);
        IEnumerable<string> GetCurrentHostsOfLicense(License license);
    }
    public interface IApplicationLicenseManager
    {
        IEnumerable<License> CheckedOutLicenses();
        bool CheckOutLicenses(ICollection<License> licenses);
        bool CheckOutLicenses();
        void CheckInAllLicenses();
        string ServerName { get; }
        bool IsAllowedToEditLicenseSettings { get; }
    }

    public interface ILicenseManagerFactory
    {
        IApplicationLicenseManager CreateApplicationLicenseManager();
        ILogonLicenseManager CreateLogonLicenseManager();
        ILogonLicenseManager CreateLogonLicenseManager(string serverName);
        IEnumerable<License> LicensesSelectedInConfig { get; }
    }
    /// <summary>
    /// Conversion runs both ways; the two overloads are only consistent while each name and version
    /// pair maps to exactly one licence.
    /// </summary>
    public interface IFeatureToLicenseConverter
    {
        License? Convert(LicenseManagerFeature feature);
        LicenseManagerFeature Convert(License license);
    }

    /// <summary>
    /// Values are set explicitly, so existing numbers must not change if members are added or
    /// reordered.
    /// </summary>
    public enum CheckoutExceptionError
    {
        UnknownError = 0, NoServerName = 1, LicenseNotAvailable = 2, NoLicensesLeft = 3, LicenseExpired = 4,
        NoConnectionToServer = 5
    }
    #endregion

}
