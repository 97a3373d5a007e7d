/*
 * Defines lookup of role names for a given connection string.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.SecurityManagement
{
	public interface IRoleProvider
	{
		IEnumerable<string> GetRoles(string connectionString);
	}
}
