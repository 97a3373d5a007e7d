namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;

    using Solrato.Platform20.Common.Logging;

    /// <summary>
    /// Counts one report point in the shared counters: all points, points added from a callback,
    /// and points currently pending. Each clone made by CreateReferenceForRPoint adds one and must
    /// be decremented once.
    /// </summary>
    internal class RPointWaiter
    {
        private const string InvariantNotApplicableText = "NA";

        private readonly ZeroTriggeredCounterEvent _sharedAllReadyEvent;
        private readonly ZeroTriggeredCounterEvent _sharedCallbackReadyEvent;
        private readonly ZeroTriggeredCounterEvent _sharedCurrentlyPendingEvent;

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public static ILogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the instance specific R point to wait for.
        /// Setting this will attach this instance to that report point.
        /// </summary>
        public PendingReportPoint ReportPoint { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RPointWaiter"/> class.
        /// </summary>
        /// <param name="sharedAllReadyEvent">The shared all ready event.</param>
        /// <param name="sharedCallbackReadyEvent">The shared callback ready event.</param>
        /// <param name="sharedCurrentlyPendingEvent">The shared currently pending event.</param>
        public RPointWaiter(ZeroTriggeredCounterEvent sharedAllReadyEvent, ZeroTriggeredCounterEvent sharedCallbackReadyEvent, ZeroTriggeredCounterEvent sharedCurrentlyPendingEvent)
        {
            // The logger is static and is created by the first instance only.
            if (Logger == null)
            {
                Logger = LogManager.GetLogger<RPointWaiter>(this);
            }
            this._sharedAllReadyEvent = sharedAllReadyEvent;
            this._sharedCallbackReadyEvent = sharedCallbackReadyEvent;
            _sharedCurrentlyPendingEvent = sharedCurrentlyPendingEvent;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"AllRPoints.PendingCount={_sharedAllReadyEvent.Counter}, CallbackRPoints.PendingCount={_sharedCallbackReadyEvent.Counter}, PendingRPoints.PendingCount={_sharedCurrentlyPendingEvent.Counter}");
        }

        public void Increment()
        {
            if (this.ReportPoint?.IsAddedFromCallback ?? false)
            {
                this._sharedCallbackReadyEvent.Increment();
            }
            this._sharedAllReadyEvent.Increment();

            // The pending counter is only increased if the point is pending now; Decrement tests
            // IsTimeValid instead, so the two flags must agree for the counter to stay balanced.
            if (this.ReportPoint?.IsPending ?? false)
            {
                this._sharedCurrentlyPendingEvent.Increment();
            }

            if (Logger.IsInfoEnabled)
            {
                Logger.Info(string.Format("Increment pending count- {0}, {1} - IsPending={2}", this.ReportPoint?.Id ?? InvariantNotApplicableText, this.ToString(), this.ReportPoint?.IsPending ?? false));
            }
        }

        public void Decrement(bool updateCurrentlyPending = true)
        {
            if (this.ReportPoint?.IsAddedFromCallback ?? false)
            {
                this._sharedCallbackReadyEvent.Decrement();
            }
            this._sharedAllReadyEvent.Decrement();

            // NOTE: We cannot decrease the number of currently pending report
            //       points unless it was in the list to begin with.
            if (updateCurrentlyPending)
            {
                if (ReportPoint?.IsTimeValid ?? false)
                {
                    this._sharedCurrentlyPendingEvent.Decrement();
                }
            }

            if (Logger.IsInfoEnabled)
            {
                Logger.Info(string.Format("Decrement pending count - {0}, {1} - isTimeValid={2}, updatePending={3}", this.ReportPoint?.Id ?? InvariantNotApplicableText, this.ToString(), this.ReportPoint?.IsTimeValid ?? false, updateCurrentlyPending));
            }
        }

        public RPointWaiter CreateReferenceForRPoint(PendingReportPoint useWithRPoint)
        {
            // The clone shares the same three counter objects and differs only in its report
            // point; the count is already raised when it is returned.
            var newReference = (RPointWaiter)this.MemberwiseClone();
            newReference.ReportPoint = useWithRPoint;
            newReference.Increment();
            return newReference;
        }
    }
}
