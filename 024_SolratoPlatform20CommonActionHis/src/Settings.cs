/*
 * Holds two process-wide static settings that any code may read or set.
 */
namespace Solrato.Platform20.Common.ActionHistory
{
    public static class Settings
    {
        public static string ClientFilter { get; set; }
        public static bool IsServiceMode { get; set; }
    }
}
