/*
 * Queue entries for a run. RunQueueItem wraps a command. The end-of-cycle, end-of-run and
 * cycle-exceeded-max-time markers carry a null command, so only their type tells them apart.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;

#pragma warning disable 1591,3001

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
	public abstract class RunQueueItemBase
	{
		protected RunQueueItemBase(BaseCommand command)
		{
			Command = command;
		}

		public BaseCommand Command { get; }
	}

	public class RunQueueItem : RunQueueItemBase
	{
		public RunQueueItem(BaseCommand command)
			: base(command)
		{
		}
	}

	public class EndCycleQueueItem : RunQueueItem
	{
		public EndCycleQueueItem()
			: base(null)
		{
		}
	}
	
	public class EndRunQueueItem : RunQueueItem
	{
		public EndRunQueueItem()
			: base(null)
		{
		}
	}

	public class CycleExceededMaxTimeQueueItem : RunQueueItem
	{
		public CycleExceededMaxTimeQueueItem()
			: base(null)
		{
		}
	}
}
