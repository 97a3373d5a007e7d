/*
 * Wraps user32 and kernel32 calls; the two message ids are registered by name when the class is
 * first used, so every process registering the same string gets the same id and can post it to
 * others.
 */
namespace InstrumentSimulator
{
  using System;
  using System.Runtime.InteropServices;

  internal static class Native
  {
    public static readonly int WM_SHOWSIMULATOR = RegisterWindowMessage("WM_ShowSolrato8KSimulator");
    public static readonly int WM_EXITSIMULATOR = RegisterWindowMessage("WM_ExitSolrato8KSimulator");
    /// <summary>
    /// Passed as the window handle to PostMessage, this sends the message to every top-level window
    /// rather than to one window.
    /// </summary>
    public const int HWND_BROADCAST = 0xffff;

    [DllImport("user32", EntryPoint = "PostMessage")]
    public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

    [DllImport("user32", EntryPoint = "RegisterWindowMessage")]
    private static extern int RegisterWindowMessage(string message);

    [DllImport("Kernel32.dll")]
    public static extern bool AllocConsole();

  }
}
