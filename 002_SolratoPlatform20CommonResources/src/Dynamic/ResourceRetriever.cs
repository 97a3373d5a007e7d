/*
 * Builds WPF ResourceDictionary objects from XAML compiled into an assembly, using relative URIs
 * of the form /AssemblyName;component/path. An instance is bound to one assembly name, while the
 * static helpers use the name of the assembly that calls them.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace Solrato.Platform20.Common.Resources.Dynamic
{
    public sealed class ResourceRetriever
    {
        public ResourceRetriever(string dllName)
        {
            DllName = dllName ?? throw new ArgumentNullException(nameof(dllName));
        }

        private string DllName { get; }

        public ResourceDictionary GetResourceDictionary(string pathInDll)
        {
            // Example: with DllName "Controls" and path "Themes/Generic.xaml", Source becomes
            // "/Controls;component/Themes/Generic.xaml"; setting Source loads that dictionary.
            return new ResourceDictionary
            {
                Source = new Uri("/" + DllName + ";component/" + pathInDll, UriKind.RelativeOrAbsolute)
            };
        }

        /// <summary>
        /// Each path becomes a merged dictionary in the order given, so on duplicate keys the later
        /// path wins a lookup; an empty array gives an empty dictionary.
        /// </summary>
        public ResourceDictionary GetResourceDictionaries(params string[] patsInDll)
        {
            var result = new ResourceDictionary();

            foreach (var path in patsInDll)
            {
                result.MergedDictionaries.Add(GetResourceDictionary(path));
            }

            return result;
        }

        public static ResourceDictionary GetResourceDictionaryInCurrentAssembly(string pathInDll)
        {
            // GetCallingAssembly names the assembly whose code called this helper, so the path is
            // resolved there and not in this library.
            return new ResourceRetriever(Assembly.GetCallingAssembly().GetName().Name).GetResourceDictionary(pathInDll);
        }

        /// <summary>
        /// A call with exactly one string binds to the single-string overload above, so this
        /// overload is reached with zero or several paths, or with an explicit array.
        /// </summary>
        public static ResourceDictionary GetResourceDictionaryInCurrentAssembly(params string[] pathsInDll)
        {
            return new ResourceRetriever(Assembly.GetCallingAssembly().GetName().Name).GetResourceDictionaries(pathsInDll);
        }
    }
}
