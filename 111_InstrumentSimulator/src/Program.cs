using System;
using System.Windows.Forms;

namespace InstrumentSimulator
{
  internal static class Program
  {
    /// <summary>
    /// Checks whether an instance already exists
    /// If an instance with the same name does not exist, a new one is created.
    /// If an instance with the same name already exists, this method sends a message in an attempt to restore the instance window
    /// and make it active.
    /// </summary>
    [STAThread]
    private static void Main()
    {
      try
      {
        // Set startup parameters.
        SimulatorStartupInfo startupParameters = new SimulatorStartupInfo(Properties.Settings.Default);
        // The first element is the executable path, so more than one element means real arguments
        // were passed.
        string[] cmdArgs = Environment.GetCommandLineArgs();
        if (cmdArgs.Length > 1)
          startupParameters.InitializeFromCommandLine(cmdArgs);

        //Run simulator if not already running in other process space
        using (ProcessMutex singleinstanceMutex = new ProcessMutex("Solrato.Instrument.InstrumentSimulator"))
        {
          if (singleinstanceMutex.WaitOne())
          {
            StartSimulator(startupParameters);
            singleinstanceMutex.ReleaseMutex();
          }
          else
            ShowOrExitRunningSimulator(singleinstanceMutex, startupParameters);
        }
      }
      catch (System.IO.FileNotFoundException)
      {
        // Exit code 99 is also used for unknown errors below, so callers cannot tell the two apart
        // by code.
        Environment.Exit(99); // exit silently, simulator not needed when listening to serial port
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString(), "InstrumentSimulator", MessageBoxButtons.OK, MessageBoxIcon.Error);
        Environment.Exit(99); // Unknown error
      }
    }

    /// <summary>
    /// Unsuccessful attempt to create new instance.
    /// If an instance with the same name already exists, this method sends a message in attempt to restore the instance window
    /// and make it active or exit the running simulator.
    /// </summary>
    private static void ShowOrExitRunningSimulator(ProcessMutex singleInstanceMutex, SimulatorStartupInfo startupParameters)
    {
      switch (startupParameters.SpecialStartMode)
      {
        case SpecialStartMode.None:
          // Broadcast rather than sent to a handle, because this process does not know the running
          // instance's window.
          Native.PostMessage((IntPtr)Native.HWND_BROADCAST, Native.WM_SHOWSIMULATOR, IntPtr.Zero, IntPtr.Zero);
          if (startupParameters.IsStartedWithCommandLineArguments)
            Environment.Exit(1);  // A new instance invoked with command line arguments, but there is already one running. The existing instance can't do anything with the new command line. Bailing out.
          break;
        default:
          Native.PostMessage((IntPtr)Native.HWND_BROADCAST, Native.WM_EXITSIMULATOR, IntPtr.Zero, IntPtr.Zero);
          // If the current request is to exit or restart,
          // we attempt to exit the running instance at the earliest due time,
          // attempting to handle any completion operations, like flushing and closing logs.

          if (startupParameters.SpecialStartMode == SpecialStartMode.Restart)
          {
            // For a time up to 30 s let the running simulator complete its operations and exit
            for (int i = 0; !singleInstanceMutex.PollWait(500) && (i < 60); i++)
            { }

            // If running instance was terminated, start a new instance.
            if (singleInstanceMutex.IsOwned)
            {
              StartSimulator(startupParameters);
              singleInstanceMutex.ReleaseMutex();
            }
          }
          break;
      }
    }

    /// <param name="startupParameters">Start up parameters.</param>
    /// <returns>Whether the launch executable should exit already in this phase.</returns>
    private static bool StartSimulator(SimulatorStartupInfo startupParameters)
    {
      // Exit mode only stops the running instance, so no window is opened here even when this
      // process owns the mutex.
      if (startupParameters.SpecialStartMode == SpecialStartMode.Exit)
        return true;

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      // Blocks until the main form closes; the mutex stays held for that whole time.
      Application.Run(new Main(startupParameters));

      return false;
    }
  }
}
