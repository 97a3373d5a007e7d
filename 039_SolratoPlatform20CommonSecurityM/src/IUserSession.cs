/*
 * A disposable session that exposes the signed-in user.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
	public interface IUserSession : System.IDisposable
	{
		SessionUser User { get; }
	}
}
