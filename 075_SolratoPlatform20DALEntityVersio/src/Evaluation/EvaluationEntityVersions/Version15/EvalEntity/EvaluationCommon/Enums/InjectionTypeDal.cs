namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// Defines the degree of relevance during evaluation for this injection.
  /// Injections of Type Capture, Analyte or Enhancement are characterized as high relevance.
  /// Regeneration and Wash are categorized as general.
  /// Single cycleie kinetics, solvent correction and carryover control are categorized as Special.
  /// Injection of an unknown type must be sorted into the category 'Default'.
  /// Initialization, Target, Error, Aging, Equilibrating Until and for slow binding sensors: Slope.
  /// These types are used for informational purposes in sensorgram displays.
  /// </summary>
  public enum InjectionTypeDal
  {
    /// <summary>
    /// Default type is used when there is some error in retrieving the InjectionType from the Injection.
    /// </summary>
    None,

    /// <summary>
    /// Capture injections are high relevance injections. Used for capturing ligands to the flow cell. 
    /// </summary>
    Capture,

    /// <summary>
    /// High relevance injections. Used for injecting an analyte to bind to whatever is immobilized on the flow cell. 
    /// </summary>
    Analyte,

    /// <summary>
    /// High relevance injections. Used for enhancing an analyte. 
    /// </summary>
    Enhancement,

    /// <summary>
    /// Category for generic injections. Used for regenerating the flow cell. Regeneration is done in order to remove the analyte from the flow cell. 
    /// </summary>
    Regeneration,

    /// <summary>
    /// Used for single cicle kinetics. 
    /// </summary>
    SingleCycleKinetics,

    /// <summary>
    /// Used to remove residual refractive index effect from the sensorgram (flow cell 2 (and 4) data). A solution containing a few different concentrations of DMSO should be injected at the end or beginning of a cycle or run. 
    /// </summary>
    SolventCorrectionClassic,

    /// <summary>
    /// Used for solvent correction by monitoring the refractive index (RI) value immediately after condition/buffer changes. Too high RI deviations also result in errors in the kinetic analysis. The choice of the injection value (in the Injection Wizard) should be the highest concentration of DMSO (typically 15% or more). Then repeat the other injection later as long as the biosensor surface is stable. 
    /// </summary>
    SolventCorrectionStepwise,

    /// <summary>
    /// Category for generic injections. Used for injecting the material that covers both the wash solution and the coupling chemicals. Used for washing upgraded damaged surfaces or for thorough clean-out of previous samples (wash should not be confused with regeneration). 
    /// </summary>
    Wash = 9,

    /// <summary>
    /// Special mode injections. 
    /// </summary>
    CarryOverControl,

    /// <summary>
    /// Category for Generic injections.
    /// </summary>
    General,

    /// <summary>
    /// Category for high relevance injections.
    /// </summary>
    Aba,

    /// <summary>
    /// Category for generic injections.
    /// </summary>
    Ligand,

    /// <summary>
    /// Category for generic injections.
    /// </summary>
    Dual
  }
}
