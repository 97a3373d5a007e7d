/*
 * Declares asynchronous token-info storage: persisting and deleting a token, and reading all
 * tokens for a given timestamp.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Solrato.Time;

namespace Solrato.Authentication
{
	public interface ITokenPersistence
	{
		Task PersistToken(AuthenticationTokenInfo token);
		Task DeleteToken(AuthenticationTokenInfo token);
		Task<IEnumerable<AuthenticationTokenInfo>> GetAllTokens(DateTimeOffset timestamp);
	}
}
