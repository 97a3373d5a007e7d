/*
 * Lists injection kinds with explicit numbers running from None at 0 to IaEDeposition at 20.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public enum InjectionDataModelType
    {
        /* Do not delete or change binding values (unless absolutely necessary) */
        None = 0,
        Capture = 1,
        Analyte = 2,
        Enhancement = 3,
        Regeneration = 4,
        SingleCycleKinetics = 5,
        SolventCorrectionClassic = 6,
        SolventCorrectionStepwise = 7,
        /// <summary>
        /// No member takes the value 8; Wash comes directly after SolventCorrectionStepwise, whose
        /// value is 7.
        /// </summary>
        Wash = 9,
        CarryOverControl = 10,
        General = 11,
        Aba = 12,
        Ligand = 13,
        Dual = 14,
        Poly = 15,
        InjectAndElute = 16,
        IaETransfer = 17,
        IaEWash = 18,
        IaEIncubation = 19,
        IaEDeposition = 20,
    };
}
