/*
 * Lists the injection types of a method run, numbered implicitly from None at 0.
 */
namespace Solrato.Platform20.Control.MethodRun.Metadata {
    public enum MethodRunInjectType {
        None,
        Capture,
        Analyte,
        Enhancement,
        Regeneration,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        SolventCorrectionStepwise,
        /// <summary>
        /// Wash is set to 9, so 8 is unused; later members count on from it, making
        /// CarryOverControl 10 and IaEDeposition 20.
        /// </summary>
        Wash = 9,
        CarryOverControl,
        General,
        Aba,
        Ligand,
        Dual,
        Poly,
        InjectAndElute,
        IaETransfer,
        IaEWash,
        IaEIncubation,
        IaEDeposition,
    }
}
