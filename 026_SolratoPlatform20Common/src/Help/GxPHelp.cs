/*
 * Holds the html page file names of the GxP help topics as internal constants, one per topic: the
 * audit trail, users, signatures and their settings, version history, and the starting, creating,
 * revising and managing of procedures. Because the constants are internal, only this assembly can
 * reach them. Each value is an exact file name, so it must match the page it names.
 */
namespace Solrato.Platform20.Common.Help
{
    /// <summary>
    /// Stores the html help page names for GxP
    /// </summary>
    internal static class GxPHelp
    {
        internal const string AuditTrail = "GUID-152CB847-E280-4859-998B-582A898A8FD1.html";
        internal const string GxPUsers = "GUID-C3555871-729B-4635-9656-8ACE21A0AC61.html";
        internal const string ManageProceduresGeneral = "GUID-7955CA89-EB08-4C35-BC2A-49D3C374A7B3.html";
        internal const string ManageProceduresRevisionHistory = "GUID-D8B1704E-50D5-48BE-995E-998D9506A994.html";
        internal const string NewGxpProcedureId = "GUID-903A472A-A2FB-4551-A92B-DD72AC082554.html";
        internal const string ProcedureStartId = "GUID-3285E58F-94E7-4DF4-9314-21B02B2484BE.html";
        internal const string ReviseGxpProcedureId = "GUID-463CC794-26DE-4782-AA78-C9B4D21022A1.html";
        internal const string Signatures = "GUID-8841AAF2-02F7-40EA-A0E5-453B861FB437.html";
        internal const string SignatureSettings = "GUID-0C915D1A-D82E-44D7-880C-833DF15F1CEA.html";
        internal const string VersionHistory = "GUID-D9247F95-51F4-44FE-A86A-80E3A185B048.html";
    }
}
