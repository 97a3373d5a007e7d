namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9
{
    /// <summary>
    /// The entity namespaces of version 9, following the versions 8 and 10 beside it.
    /// </summary>
    public static class VersionedMethodBuilderNamespaces
    {
        public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version.9/GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";
        public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9";
    }
}
