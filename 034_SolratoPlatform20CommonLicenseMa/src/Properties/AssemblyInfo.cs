using System.Runtime.CompilerServices;

// The security management builds its licence server source, and the evaluation app the licence manager
// of the session's licences, with LicenseManagerFactory.LicenseTypeFromSource.
[assembly: InternalsVisibleTo("Common.SecurityManagement")]
[assembly: InternalsVisibleTo("Solrato.Insight.Evaluation")]
