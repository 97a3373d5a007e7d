namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Type of injection
    /// </summary>
    public enum InjectionType
    {
        /// <summary>
        /// Type not defined
        /// </summary>
        None = 0,
        /// <summary>
        /// Capture of ligand
        /// </summary>
        Capture = 1,
        /// <summary>
        /// Injection of analyte
        /// </summary>
        Analyte = 2,
        /// <summary>
        /// Enhancement of signal
        /// </summary>
        Enhancement = 3,
        /// <summary>
        /// Regeneration of surface/ligand
        /// </summary>
        Regeneration = 4,
        /// <summary>
        /// Single cycle kinetics injection that incorporates Regeneration
        /// </summary>
        SingleCycleKinetics = 5,
        /// <summary>
        /// Solvent correction in Classic mode
        /// </summary>
        SolventCorrectionClassic = 6,
        /// <summary>
        /// Solvent correction in Stepwise mode
        /// </summary>
        SolventCorrectionStepwise = 7,
        /// <summary>
        /// Wash of flow path
        /// </summary>
        Wash = 9,
        /// <summary>
        /// Carry over control
        /// </summary>
        CarryOverControl = 10,
        /// <summary>
        /// General type
        /// </summary>
        General = 11,
        /// <summary>
        /// Analyte Binding + Surface regeneration cycles (ABA)
        /// </summary>
        Aba = 12,
        /// <summary>
        /// Injection of Ligand sample
        /// </summary>
        Ligand = 13,
        /// <summary>
        /// Dual Command used to allow the ND to performed two injections simultaneously
        /// </summary>
        Dual = 14
    }
}
