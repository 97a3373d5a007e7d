using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity
{
  /// <summary>Defines the namespaces that are used for the EvaluationEntity structure by the current version </summary>
  public static class VersionedEvaluationNamespaces
  {
    #pragma warning disable 1591
    /// <summary>
    /// VersionNumber parses this string, so it must stay a plain integer.
    /// </summary>
    private const string Version = "13";
    /// <summary>
    /// Root XML namespace stored in version 13 files; changing it stops those files from being
    /// read.
    /// </summary>
    public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version.13/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
    private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version.13/";
    /// <summary>
    /// CLR namespace root recorded in the saved files, which differs from ClrNamespaceRoot where
    /// these classes now live.
    /// </summary>
    private const string ClrNamespaceRootOriginal = "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Evaluation.EvalEntity";
    public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity";
    #pragma warning restore 1591

    /// <summary>Gets the version number for the version represented by the namespaces.</summary>
    public static int VersionNumber
    {
      get
      {
        // Invariant culture makes parsing independent of the machine's locale settings.
        return int.Parse(VersionedEvaluationNamespaces.Version, CultureInfo.InvariantCulture);
      }
    }
  }
}
