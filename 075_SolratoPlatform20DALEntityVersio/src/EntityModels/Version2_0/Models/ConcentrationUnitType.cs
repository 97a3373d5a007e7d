namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	/// <summary>
	/// New concentration units must increment one!
	/// </summary>
	public enum ConcentrationUnitType
	{
		/// <summary>
		/// These explicit codes 0 to 12 equal the positional codes of the ConcentrationUnit sets,
		/// so those map across unchanged.
		/// </summary>
		None = 0,
		uM = 1,
		ug_per_ml = 2,
		g_per_l = 3,
		ng_per_ml = 4,
		mM = 5,
		nM = 6,
		mg_per_ml = 7,
		M = 8,
		pM = 9,
		pg_per_ml = 10,
		Unit = 11,
		Percent = 12
	}
}
