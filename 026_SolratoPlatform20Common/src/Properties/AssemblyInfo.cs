using System.Runtime.CompilerServices;

// Control.MethodRun times its replayed and added commands with the internal IStopwatch and MyStopwatch.
[assembly: InternalsVisibleTo("Control.MethodRun")]

// Control.MethodBuilderPresentation words custom variable name errors with the internal CreateStringValidationErrorMessage.
[assembly: InternalsVisibleTo("Control.MethodBuilderPresentation")]
