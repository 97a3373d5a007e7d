/*
 * Command kinds, numbered implicitly from 0 in declaration order. Inserting or reordering members
 * changes the numeric value of every later member.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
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
        Dual,
        Poly,
        EjectTray,
        InjectAndElute,
        ImmobilizationLigandAimForInject,
        ImmobilizationLigandTestInjection,
        ImmobilizationLigandTestInjectionSurfaceWash
    }
}
