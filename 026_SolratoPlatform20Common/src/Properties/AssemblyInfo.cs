using System.Runtime.CompilerServices;

// Control.MethodRun times its replayed and added commands with the internal IStopwatch and MyStopwatch.
[assembly: InternalsVisibleTo("Control.MethodRun")]
