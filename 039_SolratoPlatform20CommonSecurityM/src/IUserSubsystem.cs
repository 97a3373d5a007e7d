/*
 * Defines starting a user session for a client type and roles, returning errors alongside the
 * result.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement
{
	public interface IUserSubsystem
	{
		ErrorsAndResult<IUserSession> TryStartUserSession(ClientType clientType, IEnumerable<string> roles);
	}
}
