/*
 * Declares three positioning enums for row kinds, corner directions and group kinds, each numbered
 * implicitly from 0 in declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity
{
    public enum PositionRowType
    {
        Predip,
        MixSolution,
        MixPosition,
        Injection,
        FlankingInjection,
        PredipMixSolution
    }

	public enum PositioningDirection
	{
		BottomLeft,
		TopLeft,
		BottomRight,
		TopRight
	}

	/// <summary>
	/// Lists group kinds from Default at 0 to LigandAimFor at 24. LigandAimFor sits last, so every
	/// earlier member keeps its number.
	/// </summary>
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
		LigandAimFor
	}
}
