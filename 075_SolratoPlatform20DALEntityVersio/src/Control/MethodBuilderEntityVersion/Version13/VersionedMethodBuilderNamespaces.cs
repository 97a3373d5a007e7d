using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13
{
  /// <summary>
  /// Mapping between CLR namespaces and versioned namespaces for MethodBuilder entities.
  /// </summary>
  public static class VersionedMethodBuilderNamespaces
  {
    /// <summary>
    /// Version represented by this CLR namespace.
    /// </summary>
    private const string Version = "13";

    /// <summary>
    /// Gets the version number by converting the version string to int 
    /// </summary>
    /// <returns>The version number by converting the version string to int.</returns>
    public static int VersionNumber
    {
      // Version is a compile-time constant, so the parse always succeeds and yields 13; the string
      // form is kept because it is also spliced into the namespace URIs below.
      get
      {
        // InvariantCulture keeps the parse independent of the machine's regional settings, so
        // every host reads the same number.
        return int.Parse(Version, CultureInfo.InvariantCulture);
      }
    }
    /// <summary>
    /// The namespace of the current version's root entity. This way it can be
    /// ensured that EntitySpaces uses the current version's root entity when deserializing.
    /// </summary>
    public const string CurrentRootNamespace =
      "http://solrato.platform20.version." + Version +
      "/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

    /// <summary>
    /// Namespace of the current version.
    /// </summary>
    private const string NamespaceVersion = "http://solrato.platform20.version." + Version + "/";

    /// <summary>
    /// Original CLR namespace of the current version's root entity ("Current").
    /// </summary>
    private const string ClrNamespaceRootOriginal =
      "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

    /// <summary>
    /// Namespace of the current version's root entity to be used in this project.
    /// </summary>
    public const string ClrNamespaceRoot =
      "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion" +
      ".Version" + Version;
  }
}
