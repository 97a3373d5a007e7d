using System;
using System.Reflection;
using System.Runtime.InteropServices;
#if !STATICLIB
[assembly: CLSCompliant(true)]
#endif
// Allmän information om en sammansättning fås genom följande 
// uppsättning med attribut. Ändra dessa attributvärden för att ändra informationen
// som är associerad med en sammansättning.

// Granska värdena för sammansättningsattributen

[assembly: AssemblyTitle("DipCheckLibrary")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCompany("Example Instruments Ltd")]
[assembly: AssemblyProduct("DipCheckLibrary")]
[assembly: AssemblyCopyright("Copyright © 2005-2009")]
[assembly: AssemblyTrademark("")]

#if DEBUG
[assembly: AssemblyConfiguration("Debug")]
#else
[assembly: AssemblyConfiguration("Release")]
#endif

// Följande GUID är för ID:t för typbiblioteket om detta projekt exponeras för COM
[assembly: Guid("d46c389a-0adc-4cf2-bb13-935a4fa14e68")]

// Versionsinformation för en sammansättning består av följande fyra värden:
//
//      Huvudversion
//      Underversion 
//      Byggnummer
//      Revidering
//
[assembly: AssemblyVersion("4.5.4.0")]
[assembly: AssemblyFileVersion("5.4.0.0")]
[assembly: AssemblyInformationalVersion("5.4.0 - 2026-02-13")]
