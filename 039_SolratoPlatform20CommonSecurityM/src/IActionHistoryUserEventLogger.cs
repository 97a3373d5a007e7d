namespace Solrato.Platform20.Common.SecurityManagement
{
	using System;

	using Solrato.Platform20.DAL.Entity.Models;

	/// <summary>
	/// Writes login and logout entries to the ActionHistory; disposing releases whatever the logger
	/// holds.
	/// </summary>
	public interface IActionHistoryUserEventLogger: System.IDisposable
	{
		/// <summary>
		/// Adds a UserLogin log to the ActionHistory together with the user information ((Guid and name, machinename and client)
		/// </summary>
		void AddUserLoginEvent(Guid userGuid, string userName, ClientType clientType, string machineName);

		/// <summary>
		/// Adds a UserLogout log to the ActionHistory together with the user information ((Guid and name, machinename and client)
		/// </summary>
		void AddUserLogoutEvent(Guid userGuid, string userName, ClientType clientType, string machineName);
	}
}
