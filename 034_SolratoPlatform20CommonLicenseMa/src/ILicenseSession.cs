using System;

namespace Solrato.Platform20.Common.LicenseManager
{
	/// <summary>
	/// Interface for license session object
	/// </summary>
	public interface ILicenseSession : IDisposable
	{
		/// <summary>
		/// Getter for info about the license session
		/// </summary>
		LicenseSessionInfo SessionInfo { get; }
	}
}
