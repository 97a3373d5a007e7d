using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	/// <summary>
	/// Values must not be changed as it is stored in DB!
	/// New state must increment one
	/// </summary>
	public enum EvaluationState : byte
	{
		/// <summary>
		/// The only state is 0, so every stored row reads as None.
		/// </summary>
		None = 0
	}
}
