using System.Runtime.CompilerServices;

// The security management builds its licence server source with LicenseManagerFactory.LicenseTypeFromSource.
[assembly: InternalsVisibleTo("Common.SecurityManagement")]
