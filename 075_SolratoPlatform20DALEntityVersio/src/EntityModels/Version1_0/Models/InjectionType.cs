/*
 * Injection kinds with explicit codes from 0 to 13; 8 is skipped, so casting 8 yields an unnamed
 * value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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
