/*
 * Lists positioning group kinds with implicit values from zero in declaration order, so Default is
 * 0, LigandAimFor 24, and the last two, Poly and PolyPart, 25 and 26.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity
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
		PolyPart
	}
}
