/*
 * A disposable session that exposes its session information.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
	public interface ISolratoSession : System.IDisposable
	{
		SolratoSessionInfo SessionInfo { get; }
	}
}
