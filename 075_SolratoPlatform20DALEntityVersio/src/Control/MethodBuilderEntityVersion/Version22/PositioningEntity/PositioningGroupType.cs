/*
 * Lists positioning group kinds with implicit values from zero in declaration order: Default is 0,
 * PolyPart 26, and Deposition, Elution, EmptyReturn and InjectAndElute take 27 to 30.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity
{
	public enum PositioningGroupType
	{
		Default,
		Analyte,
		SingleCycleKinetics,
		AbaSolution,
		Capture,
		Enhancement,
		Regeneration,
		SolventCorrection,
		Wash,
		General,
		AbaFlankingSolution,
		MixWith,
		EmptyMix,
		Predip,
		UserCreated,
		CarryOver,
		ImmobilizationInjection,
		Ligand,
		ImmobilizationWash,
		DualA,
		DualB,
		PredipMixSolution,
		AnalyteCalibration,
		AnalyteChannelNormalization,
		LigandAimFor,
		Poly,
		PolyPart,
		Deposition,
		Elution,
		EmptyReturn,
		InjectAndElute
	}
}
