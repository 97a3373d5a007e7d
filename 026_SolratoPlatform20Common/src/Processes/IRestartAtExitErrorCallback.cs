/*
 * Callback with one method, called when the retry limit is exceeded.
 */
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Common.Processes
{
	public interface IRestartAtExitErrorCallback
	{
		void MaxNumberOfRetriesExceeded();
	}
}
