/*
 * Injection kinds stored as numbers: None (0) through SolventCorrectionStepwise (7), then Wash
 * onwards starting from 9.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum InjectionDataModelType
    {
        None,
        Capture,
        Analyte,
        Enhancement,
        Regeneration,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        SolventCorrectionStepwise,
        /// <summary>
        /// No member has the value 8, and counting resumes from here, so CarryOverControl is 10 and
        /// IaEDeposition is 20.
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
        IaEDeposition
    }
}
