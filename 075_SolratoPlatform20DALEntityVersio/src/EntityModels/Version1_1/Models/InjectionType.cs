/*
 * Injection kinds with explicit codes from 0 to 13 and no member at 8; Ligand, at 13, is the
 * highest.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public enum InjectionType
    {
        None=0,
        Capture = 1,
        Analyte = 2,
        Enhancement = 3,
        Regeneration = 4,
        SingleCycleKinetics = 5,
        SolventCorrectionClassic = 6,
        SolventCorrectionStepwise = 7,
        Wash = 9,
        CarryOverControl = 10,
        General = 11,
        Aba = 12,
        Ligand = 13
    }
}
