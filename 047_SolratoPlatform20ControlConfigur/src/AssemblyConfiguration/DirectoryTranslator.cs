using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    /// <summary>Class to do replacements in C#-style strings (quotes), based on path, and the current users specific paths.</summary>
    public sealed class DirectoryTranslator : StringReplacer
    {
        /// <summary>Name for the application directory placeholder.</summary>
        public const string ApplicationDirectory = "APPLICATION_DIRECTORY";
        /// <summary>Name for the assembly directory placeholder.</summary>
        public const string AssemblyDirectory = "ASSEMBLY_DIRECTORY";
        /// <summary>Name for the common application data directory placeholder.</summary>
        public const string AllUsersProfileDirectory = "ALLUSERSPROFILE_DIRECTORY";
        /// <summary>Name for the user profile directory placeholder.</summary>
        public const string UserProfileDirectory = "USERPROFILE_DIRECTORY";
        /// <summary>Name for the local application data directory placeholder.</summary>
        public const string LocalAppDataDirectory = "LOCALAPPDATA_DIRECTORY";

        /// <summary>
        /// A static instance of the Directory Translator
        /// </summary>
        public static readonly DirectoryTranslator Instance = new DirectoryTranslator();

        /// <summary>
        /// A static, mutable overriding of the application directory.
        /// </summary>
        public static string ApplicationDirectoryOverride { get; set; }

        /// <summary>
        /// The private constructor leaves the singleton's own variable table empty; Replace never
        /// uses it and builds a fresh replacer on every call instead.
        /// </summary>
        private DirectoryTranslator()
            : base("$(", ")")
        {
        }

        /// <summary>
        ///  The code will find the strings for directory information.
        /// </summary>
        /// <param name="value">The string to be replaced in.</param>
        /// <returns>Replaced string.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        public override string Replace(string value)
        {
            // GetCallingAssembly must be read here, in the overridden method, so
            // ASSEMBLY_DIRECTORY resolves to the caller's folder rather than this library's.
            return GetReplacer(Assembly.GetCallingAssembly()).Replace(value);
        }

        private static StringReplacer GetReplacer(Assembly callingAssembly)
        {
            var replacer = new StringReplacer("$(", ")");

            replacer.AddVariable(AssemblyDirectory, () => Path.GetDirectoryName(callingAssembly.Location));
            replacer.AddVariable(UserProfileDirectory, () => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
            replacer.AddVariable(AllUsersProfileDirectory, () => Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            replacer.AddVariable(LocalAppDataDirectory, () => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            // The lambdas read the folders lazily, so a change to ApplicationDirectoryOverride
            // takes effect on the next Replace. Null falls back to the startup path.
            replacer.AddVariable(ApplicationDirectory, () => ApplicationDirectoryOverride ?? Application.StartupPath);

            return replacer;
        }
    }
}
