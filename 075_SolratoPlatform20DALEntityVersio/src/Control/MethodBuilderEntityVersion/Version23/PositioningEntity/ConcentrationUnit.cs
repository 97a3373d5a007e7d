/*
 * Concentration units numbered from zero; None through Percent match ConcentrationUnitType's 0 to
 * 12, then vp_per_ml is 13 and cells_per_ml 14.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity
{
	public enum ConcentrationUnit
	{
		None,
		uM,
		ug_per_ml,
		g_per_l,
		ng_per_ml,
		mM,
		nM,
		mg_per_ml,
		M,
		pM,
		pg_per_ml,
		Unit,
		Percent,
		vp_per_ml,
		cells_per_ml
	}
}
