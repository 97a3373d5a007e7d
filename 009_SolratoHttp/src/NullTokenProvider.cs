/*
 * Provider whose single shared instance returns AuthorizationToken.NullToken as an already
 * completed task.
 */
using System.Threading.Tasks;

namespace Solrato.Http
{
	public sealed class NullTokenProvider : ITokenProvider
	{
		NullTokenProvider()
		{
		}

		public static NullTokenProvider Instance { get; } = new NullTokenProvider();

		public Task<AuthorizationToken> GetToken()
		{
			return Task.FromResult(AuthorizationToken.NullToken);
		}
	}
}
