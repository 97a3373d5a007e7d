/*
 * Lists command kinds led by the five immobilization entries, so ImmobilizationInject is 0 and
 * Default is 5. EjectTray is 18 and Poly comes last at 19.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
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
        Dual,
        EjectTray,
        Poly
    }
}
