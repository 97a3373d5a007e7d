/*
 * Turns an icon stored in the entry assembly's compiled WPF resources into a BitmapSource.
 * GetGlobalResourceByPath opens the first manifest resource whose name ends in .g.resources and
 * looks the path up in lower case, the form in which those entries are keyed. The two public
 * methods differ only in the size passed to System.Drawing.Icon.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Solrato.Platform20.Common.Resources.Components.AboutBox
{
    internal static class ResourceIcon
    {
        public static BitmapSource GetLargestIconImage(string applicationIconResourceName)
        {
            var assemblyIcon = new System.Drawing.Icon(GetGlobalResourceByPath(Assembly.GetEntryAssembly(), applicationIconResourceName), -1, -1);
            return Imaging.CreateBitmapSourceFromHIcon(assemblyIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        public static BitmapSource GetDefaultSizeIconImage(string applicationIconResourceName)
        {
            var assemblyIcon = new System.Drawing.Icon(GetGlobalResourceByPath(Assembly.GetEntryAssembly(), applicationIconResourceName));
            return Imaging.CreateBitmapSourceFromHIcon(assemblyIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        private static Stream GetGlobalResourceByPath(Assembly assembly, string path)
        {
            // First throws when the assembly has no manifest resource ending in .g.resources.
            var g_resources_str = assembly.GetManifestResourceNames().Where(n => n.EndsWith(".g.resources")).First();
            var r = new ResourceSet(assembly.GetManifestResourceStream(g_resources_str));
            // An entry that is missing or is not an unmanaged memory stream yields null, which is
            // then handed to the Icon constructor.
            return r.GetObject(path.ToLowerInvariant()) as UnmanagedMemoryStream;
        }

    }
}
