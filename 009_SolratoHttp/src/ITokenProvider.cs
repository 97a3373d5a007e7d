/*
 * Supplies an authorization token asynchronously on each GetToken call.
 */
using System.Threading.Tasks;

namespace Solrato.Http
{
	public interface ITokenProvider
	{
		Task<AuthorizationToken> GetToken();
	}
}
