/*
 * Read-only snapshot of another activity's public values, taken once at construction. Its events
 * accept subscriptions and drop them, so nothing is ever raised. Every value except RequestId
 * stays fixed after construction. CanStop returns the answer cached from the source, and Stop
 * always throws.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;

namespace Solrato.Platform20.Control.InstrumentManagement.Activity
{
	/// <summary>
	/// An InstrumentActivity that cannot be changed or stopped.
	/// </summary>
	public sealed class InstrumentActivityFrozen : IInstrumentActivity
	{
		#region events
		/// <summary>
		/// Empty accessors discard handlers; the same holds for the other three events.
		/// </summary>
		public event EventHandler EstimatedRuntimeChanged
		{
			add { }
			remove { }
		}

		public event EventHandler<InstrumentActivityStartedEventArgs> InstrumentActivityStarted
		{
			add { }
			remove { }
		}

		public event EventHandler<InstrumentActivityUpdateDuringRunEventArgs> InstrumentActivityUpdate
		{
			add { }
			remove { }
		}

		public event EventHandler<InstrumentActivityReadyEventArgs> InstrumentActivityReady
		{
			add { }
			remove { }
		}

		#endregion

		#region Properties

		public InstrumentActivityType ActivityType { get;  }

		public Guid RequestId { get; set; }

		public string Name { get;  }

		public string DisplayName { get;  }

		public string Information { get; }

		public Guid ExternalId { get;}

		public InstrumentActivityState State { get; }

		public string StateMessage { get;}

		public IInstrumentActivityError Error { get;  }

		public Exception Exception { get;  }

		public bool IsAbortable { get;  }

		public TimeSpan EstimatedRuntime { get;  }

		#region cached for properties
		/// <summary>
		/// Result of the source's CanStop at the moment the snapshot was taken.
		/// </summary>
		private readonly bool _canStop;
        #endregion

        #endregion

        public static InstrumentActivityFrozen CreateFrozenClone(IInstrumentActivity instrumentActivity)
		{
			return new InstrumentActivityFrozen(instrumentActivity);
		}

		#region private constructor

		/// <summary>
		/// Reads each value once from the source, so later assignments on the source do not show up
		/// here.
		/// </summary>
		private InstrumentActivityFrozen(IInstrumentActivity instrumentActivity)
		{
			ActivityType = instrumentActivity.ActivityType;
			RequestId = instrumentActivity.RequestId;
			Name = instrumentActivity.Name;
			DisplayName = instrumentActivity.DisplayName;
			Information = instrumentActivity.Information;
			ExternalId = instrumentActivity.ExternalId;
			State = instrumentActivity.State;
			StateMessage = instrumentActivity.StateMessage;
			Error = instrumentActivity.Error;
			Exception = instrumentActivity.Exception;
			IsAbortable = instrumentActivity.IsAbortable;
			EstimatedRuntime = instrumentActivity.EstimatedRuntime;
			_canStop = instrumentActivity.CanStop();
		}

		#endregion

		#region Dummy methods
		public bool CanStop()
		{
			return _canStop;
		}

		public void Stop()
		{
			throw new InvalidOperationException("A frozen instrument activity cannot be stopped.");
		}

		/// <summary>
		/// Holds no resources and does not dispose the source activity.
		/// </summary>
		public void Dispose()
		{
		}
		#endregion

	}
}
