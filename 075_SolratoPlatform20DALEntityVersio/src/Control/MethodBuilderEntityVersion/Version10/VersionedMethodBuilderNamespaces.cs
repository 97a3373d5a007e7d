using System;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10
{
   /// <summary>
   /// Contains the namespaces to be used in XmlSerialization and versioning
   /// </summary>
   public static class VersionedMethodBuilderNamespaces
   {
      /// <summary>
      /// Held as a string so that it can be joined into the const namespaces below. VersionNumber
      /// parses it back to 10.
      /// </summary>
      private const string Version = "10";

      /// <summary>
      /// Gets the version number.
      /// </summary>
      /// <value>The version number.</value>
      public static int VersionNumber
      {
         // Invariant culture makes the parse independent of the machine locale.
         get { return Int32.Parse(Version, CultureInfo.InvariantCulture); }
      }

      /// <summary>
      /// If there are changes in the Root element, or any other class belonging to the current version,
      /// the CurrentRootNamespace must be changed to a new version 
      /// </summary>
      public const string CurrentRootNamespace = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/"
                                                + ClrNamespaceRootOriginal;

      /// <summary>
      /// Repeats the prefix used in CurrentRootNamespace. The two must stay equal if Version
      /// changes.
      /// </summary>
      private const string NamespaceVersion = "http://ge.healthcare.solrato.solrato8k.version." + Version + "/";

      /// <summary>
      /// The CLR namespace named here begins differently from the actual namespace of this file. It
      /// must stay as it is, because it forms part of the saved root namespace.
      /// </summary>
      private const string ClrNamespaceRootOriginal =
         "GE.Healthcare.Solrato.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot";

      /// <summary>
      /// If there are changes in the Version class or any other class belonging to the current version and 
      /// the CurrentRootNamespace has not been changed, the ClrNamespaceRoot must be changed to a new version.
      /// </summary>
      public const string ClrNamespaceRoot = "Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion." +
                                             "Version10";
   }
}
