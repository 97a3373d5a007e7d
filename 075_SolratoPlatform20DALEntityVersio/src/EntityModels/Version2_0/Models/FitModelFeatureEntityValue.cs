namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	/// <summary>
	/// Values must not be changed as it is stored in DB!
	/// New values must increment one
	/// </summary>
	public enum FitModelFeatureEntityValue : byte
	{
		/// <summary>
		/// Codes start at 0, so the next fit model takes 6.
		/// </summary>
		KineticsOneToOneDissociation = 0,
		KineticsBivalentAnalyte = 1,
		KineticsHeterogenousLigand = 2,
		KineticsTwoStateReaction = 3,
		AffinitySteadyStateConstantRmax = 4,
		AffinityMultiSiteConstantRmax = 5
	}
}
