/*
 * Lists command kinds with the five immobilization entries first, so ImmobilizationInject is 0,
 * Default is 5 and Dual is 17. Any code that matches on these numbers must follow this order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    public enum CommandType
    {
        ImmobilizationInject,
        ImmobilizationLigandInject,
        ImmobilizationWash,
        ImmobilizationLigandAimForInject,
        ImmobilizationLigandTestInjection,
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
