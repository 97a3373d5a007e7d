/*
 * Lists command kinds led by the five immobilization entries, so ImmobilizationInject is 0 and
 * Default is 5. EjectTray comes last at 18, which leaves every earlier number as it is.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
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
        EjectTray
    }
}
