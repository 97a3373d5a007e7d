/*
 * Declares six positioning enums: row kinds, corner directions, group kinds, positioning mode,
 * vial row direction and vial affinity. Each is numbered implicitly from 0, so its first member is
 * the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity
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
	/// Lists group kinds from Default at 0 to LigandAimFor at 24. Inserting a member would renumber
	/// every later one.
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

    /// <summary>
    /// AutoPosition is 0, so a mode field that was never set reads as AutoPosition.
    /// </summary>
    public enum PositioningMode
    {
        AutoPosition,
        OnlyAutoPositionNewOrChangedRows
    }

    /// <summary>
    /// Column is 0 and Row is 1. VialAffinity below likewise has Small at 0 and Large at 1.
    /// </summary>
    public enum PositioningVialRowDirection
    {
        Column, 
        Row
    }

    public enum VialAffinity
    {
        Small,
        Large
    }
}
