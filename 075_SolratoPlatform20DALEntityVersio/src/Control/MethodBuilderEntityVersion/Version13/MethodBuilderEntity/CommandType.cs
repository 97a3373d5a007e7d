/*
 * Lists the command kinds with implicit values, from Default at 0 to Dual at 12. Inserting or
 * reordering a member would shift every number after it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
    public enum CommandType
    {
        Default,
        Capture,
        CarryOverControl,
        Enhancement,
        General,
        Analyte,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        Regeneration,
        Wait,
        Wash,
        Aba,
        Dual
    }
}
