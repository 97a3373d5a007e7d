/*
 * Collects the namespace constants for version 15 of the method builder entities and a root type
 * that holds a method and an immobilization method.
 */
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15
{
   public static class VersionedMethodBuilderNamespaces
   {
      private const string Version = "15";

      private const string ClrNamespaceRootOriginal = "Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

      public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15";

      private const string NamespaceVersion = "http://solrato.platform20.version.15/";

      /// <summary>
      /// Built by putting the versioned namespace literal in front of the current entity root
      /// namespace, not in front of ClrNamespaceRoot.
      /// </summary>
      public const string CurrentRootNamespace = "http://solrato.platform20.version.15/" + ClrNamespaceRootOriginal;

      /// <summary>
      /// Parses the Version constant with invariant culture on each read, giving 15.
      /// </summary>
      public static int VersionNumber => int.Parse(Version, CultureInfo.InvariantCulture);
   }

   /// <summary>
   /// Has no serialization attributes of its own; it adds the two entity properties to EntityRoot.
   /// </summary>
   public class MethodBuilderEntityRoot : EntityRoot
   {
      public MethodBuilderEntity.Method MethodEntity { get; set; }

      public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
   }
}
