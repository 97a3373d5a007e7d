using System;

namespace Solrato.Platform20.Common.Validation
{
	/// <summary>
	/// Sets what a selector validator does when the selected key has no validator.
	/// </summary>
	public enum ValidatorMissingBehavior
	{
		/// <summary>
		///		Throw an ArgumentException when it happens.
		/// </summary>
		ThrowException,

		/// <summary>
		///		Don't perform any validation.
		/// </summary>
		NoValidation,

		/// <summary>
		///		Report a validation error.
		/// </summary>
		Fail,

		/// <summary>
		///		Pass; nothing in this code base listens, so no one is informed.
		/// </summary>
		PassAndInformListener
	}
}
