/*
 * Holds the version tag and namespace strings for this entity set, and a root entity that carries
 * a method and its immobilization method on top of EntityRoot. The public constants are built from
 * private parts by compile-time concatenation, so changing Version changes both
 * CurrentRootNamespace and VersionNumber.
 */
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot
{
    public static class VersionedMethodBuilderNamespaces
    {
        private const string Version = "13";

        /// <summary>
        /// Constants may refer to ones declared further down, so this joins the version prefix,
        /// which ends in a slash, with the CLR root namespace text at compile time.
        /// </summary>
        public const string CurrentRootNamespace =
            NamespaceVersion + ClrNamespaceRootOriginal;

        private const string NamespaceVersion = "http://solrato.platform20.version." + Version + "/";

        private const string ClrNamespaceRootOriginal =
            "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

        public const string ClrNamespaceRoot =
            ClrNamespaceRootOriginal;

        /// <summary>
        /// Parses Version with the invariant culture, so "13" yields 13 whatever the current
        /// culture is; Version must stay a plain integer string or int.Parse throws
        /// FormatException.
        /// </summary>
        public static int VersionNumber
        {
            get { return int.Parse(Version, CultureInfo.InvariantCulture); }
        }
    }

    public class MethodBuilderEntityRoot : EntityRoot
    {
        public Method MethodEntity { get; set; }

        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
