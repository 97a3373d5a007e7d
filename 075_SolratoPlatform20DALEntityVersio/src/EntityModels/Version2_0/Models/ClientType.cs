namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	/// <summary>
	/// Values must not be changed as it is stored in DB!
	/// New client types must increment one
	/// </summary>
	public enum ClientType : short
	{
		/// <summary>
		/// Stored as a 16-bit short. The next client type takes 3.
		/// </summary>
		Default = 0,
		Control = 1,
		Evaluation = 2
	}
}
