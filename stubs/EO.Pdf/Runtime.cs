// Stand-in for the unserved EO.Pdf library: library-wide settings.
namespace EO.Pdf
{
    public static class Runtime
    {
        /// <summary>The stand-in has no licensing of its own; the key is accepted and not used.</summary>
        public static void AddLicense(string license)
        {
        }
    }
}
