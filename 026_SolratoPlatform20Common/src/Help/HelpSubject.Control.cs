/*
 * Gathers help topic file names as string constants so callers refer to a topic by a readable name
 * rather than by its identifier string; each value is an identifier followed by .html.
 */
namespace Solrato.Platform20.Common.Help
{
    /// <summary>
    /// Holds only const fields, so each value is copied into calling assemblies at compile time and
    /// changing one means rebuilding those callers.
    /// </summary>
    public static class ControlHelp
    {
        // This class bundles the help contexts for the control software.
        public const string CompletedActivitiesMain = @"GUID-8D8154F6-FB03-4DB1-A5D2-4CC1E27E0EB9.html";
        public const string InstrumentControlMain = @"GUID-6C3BAAB1-D4B8-46D1-9632-F85F581440E1.html";
        public const string GxPUsers = @"GUID-C3555871-729B-4635-9656-8ACE21A0AC61.html";
        public const string ManageProcedures = @"GUID-7955CA89-EB08-4C35-BC2A-49D3C374A7B3.html";
        public const string ReviseGxpProcedureId = @"GUID-463CC794-26DE-4782-AA78-C9B4D21022A1.html";
        public const string ProcedureStartId = @"GUID-3285E58F-94E7-4DF4-9314-21B02B2484BE.html";
        public const string InstrumentControlStartupNoInstrument = @"GUID-E86B3521-C042-4B4D-AC37-CCC4275F70EA.html";
        /// <summary>
        /// The MethodBuilder and Immobilization topics below are separate files; keep each value
        /// unique so no two names point at the same file.
        /// </summary>
        public const string MethodBuilderCycleRunList = @"GUID-8339060F-9136-4170-9B3E-4180AB6FB9EB.html";
        public const string MethodBuilderDefinitions = @"GUID-882F65C5-EBC8-48DF-9EF9-638959B20162.html";
        public const string MethodBuilderPlateLayout = @"GUID-8A15015D-494B-4DCD-9A8D-7483143E826E.html";
        public const string MethodBuilderEnterVariables = @"GUID-E97DB265-946E-4DBC-BDC0-A46ECE33AF4E.html";
        public const string ImmobilizationMethodDef = @"GUID-23C4F5E8-6066-4694-BFEB-674A86F01FDE.html";
        public const string ImmobilizationMethodPos = @"GUID-CEFB8DBD-DAE5-4CD7-A22F-03EE99B33AE2.html";
        public const string MethodsNewMethod = @"GUID-7639E305-49C1-4BF7-8854-CEFE02028FCC.html";
        public const string MethodsOpenMethod = @"GUID-AD8C49A6-65F2-4EC3-B92D-6278DD651BD5.html";
        public const string RunsOpenRun = @"GUID-82D3F140-076F-4CAA-ADC0-EAADE40A473E.html";
        public const string RunsRunProperties = @"GUID-6E490C63-1D9C-469B-81EB-3CCB972D02DE.html";
        public const string RunsResults = @"GUID-515802DC-0CB7-4F1F-A702-19C31BBE9075.html";
        public const string RunsSensorgrams = @"GUID-FD7E1406-37EA-4283-BE1B-58084779854F.html";
        /// <summary>
        /// Values carry no folder part; only the file name is stored.
        /// </summary>
        public const string ImportVariableValues = @"GUID-8DD5A418-5DDC-4EC0-B1E9-A531B56752B3.html";
        public const string NewGxpProcedureId = @"GUID-903A472A-A2FB-4551-A92B-DD72AC082554.html";

        // Included help topic contexts
        public const string EpitopeBinningSetup = @"GUID-A985C154-055B-4504-8E9F-5405E1218D6C.html";
    }
}
