/*
 * BackDown and Success are the two calls that move a state, which IsInBackDownState reports.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Plugins
{
	public interface IProgressiveBackDown
	{
		void BackDown();
		void Success();

		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
			MessageId = "DownState")]
		bool IsInBackDownState { get; }
	}
}
