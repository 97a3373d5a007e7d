namespace Solrato.Platform20.Common.Debuging;

/// <summary>
/// Static access to the build configuration.
/// </summary>
public static class SolratoDebug
{
    /// <summary>
    /// True if the code was built in debug configuration.
    /// </summary>
#if DEBUG
    public static bool IsDebugBuild { get; } = true;
#else
    public static bool IsDebugBuild => false; // makes evaluation of if statements with IsDebugBuild at compile time possible
#endif

    /// <summary>
    /// Release is the opposite of <see cref="IsDebugBuild"/>.
    /// </summary>
    public static bool IsReleaseBuild => !IsDebugBuild;
}
