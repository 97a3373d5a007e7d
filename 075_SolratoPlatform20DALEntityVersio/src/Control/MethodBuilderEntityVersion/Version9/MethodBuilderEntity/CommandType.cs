/*
 * Thirteen command kinds with implicit values in declaration order; Default is 0, Aba is 11 and
 * Dual is 12.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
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
