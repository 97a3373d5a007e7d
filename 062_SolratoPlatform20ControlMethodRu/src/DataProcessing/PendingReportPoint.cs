namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Text;

    /// <summary>
    /// A pending report point required to calculate a report point.
    /// </summary>
    internal class PendingReportPoint : ICloneable, IComparable<PendingReportPoint>
    {
        /// <summary>
        /// Gets an identifier for the required report point. This identifier is used
        /// to reference report point when calculating a new report point and can't
        /// be any real reference point defined in the MDL file.
        /// </summary>
        /// <value> For example "eR0" or "eRP1"</value>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the The relative time offset between the reference point reported
        /// at <see cref="ReferencePointId"/> and the <see cref="Time"/>.
        /// </summary>
        /// <value>The relative time.</value>
        public float RelativeTime { get; private set; }

        /// <summary>
        /// Gets the identifier of the reference point at instrument from which this report
        /// point is calculated.
        /// </summary>
        /// <value>The reference point id.</value>
        public int ReferencePointId { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether the required report point is a pending report points
        /// calculated by MdlScript callbacks.
        /// </summary>
        /// <value>
        /// <c>true</c> if the required report point is a pending report points
        /// calculated by MdlScript callbacks; otherwise, <c>false</c>.
        /// </value>
        public bool IsAddedFromCallback { get; }

        /// <summary>
        /// Gets the time when the report points, this time is the start point of
        /// the time window. This value is resolved by <see cref="TryResolveTimeReferencePoint"/>.
        /// </summary>
        /// <value>The time for this reportpoint</value>
        public float Time { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Time"/> has been correctly determined or not.
        /// </summary>
        /// <value><c>true</c> if the time is valid; otherwise, <c>false</c>.</value>
        public bool IsTimeValid { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether <see cref="IsTimeValid"/> <b>and</b> <see cref="IsAddedToCurve"/> are both true.
        /// </summary>
        /// <value><c>true</c> if the time is valid and the report point has been added to curve; otherwise, <c>false</c>.</value>
        public bool IsPending
        {
            get
            {
                // Despite the name, this is true only once the time is known and the point has
                // been added to the curve.
                return IsTimeValid && IsAddedToCurve;
            }
        }

        /// <summary>
        /// Gets the required curve time to be able to calculate this report point.
        /// </summary>
        /// <value>The required curve time in seconds.</value>
        private float RequiredCurveTimeForCalculations
        {
            get
            {
                // An unresolved time sorts last and is never ready, because float.MaxValue cannot
                // be below any curve time.
                if (IsTimeValid)
                {
                    // The point needs curve data up to half the window past its time. For example,
                    // time 10 s with window 4 needs curve time above 12 s.
                    return this.Time + this.Window / 2f;
                }

                return float.MaxValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this report point is a base line report point.
        /// </summary>
        /// <value><c>true</c> if this report point is a base line report point; otherwise, <c>false</c>.</value>
        public bool IsBaseline { get; private set; }

        /// <summary>
        /// Gets the window used to calculate this required reportpoint.
        /// </summary>
        /// <value>The window.</value>
        public int Window { get; private set; }

        /// <summary>
        /// Gets the curve index this report required report point.
        /// </summary>
        /// <value>The curve index.</value>
        public int CurveIndex { get; private set; }

        /// <summary>
        /// Gets a value indicting whether the run command should wait until this pending report point
        /// has been added to curve.
        /// </summary>
        /// <value><c>true</c> if wait until this report point has been added to curve; otherwise, <c>false</c>.</value>
        /// <remarks>An example wher it should not nbe waited is incremental reporting</remarks>
        public bool WaitUntilFinished { get; private set; }

        /// <summary>
        /// Gets or sets a value indicting whether this report point has been added to the curve.
        /// </summary>
        /// <value><c>true</c> if it has been added to curve; otherwise, <c>false</c>.</value>
        public bool IsAddedToCurve { get; set; }

        /// <summary>
        /// Gets or sets the count value for reports pending calculation.  
        /// </summary>
        /// <value>
        /// Counter value of reports pending calculation.
        /// </value>
        internal int CalculationRetry { get; set; }

        /// <summary>
        /// Gets or sets the reference to the event which will be set when this report points is ready.
        /// </summary>
        internal RPointWaiter PendingRPointCounter { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PendingReportPoint"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="relativeTime">The relative time.</param>
        /// <param name="referencePointId">The reference point id.</param>
        /// <param name="isAddedFromCallback">if set to <c>true</c> [report point is added from callback].</param>
        /// <param name="isBaseline">if set to <c>true</c> [is baseline].</param>
        /// <param name="window">The window.</param>
        /// <param name="curveIndex">Index of the curve.</param>
        /// <param name="waitUnitlFinished">Whether the run method should wait for this report point to be added to curve or not.</param>
        public PendingReportPoint(string id, float relativeTime, int referencePointId, bool isAddedFromCallback,
            bool isBaseline, int window, int curveIndex, bool waitUnitlFinished)
        {
            Id = id;
            RelativeTime = relativeTime;
            ReferencePointId = referencePointId;
            IsAddedFromCallback = isAddedFromCallback;
            Time = float.NaN;
            IsBaseline = isBaseline;
            Window = window;
            CurveIndex = curveIndex;
            WaitUntilFinished = waitUnitlFinished;
            IsAddedToCurve = false;
            CalculationRetry = 0;

            // Reference point id 0 marks a baseline point. Its time is resolved at once, relative
            // to curve time 0.
            if (referencePointId == 0)
            {
                // Base line, no reference point
                ResolveTime(0);
            }
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the class member values.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents the type.
        /// </returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("PendingReportPoint: ");
            sb.Append("Id=");
            sb.Append(Id);
            sb.Append(", base=");
            sb.Append(IsBaseline);
            sb.Append(", wnd=");
            sb.Append(Window);
            sb.Append(", relTime=");
            sb.Append(RelativeTime);
            sb.Append(", refPt=");
            sb.Append(ReferencePointId);
            if (IsTimeValid)
            {
                sb.Append(", Time=");
                sb.Append(Time);
            }

            if (IsAddedToCurve)
            {
                sb.Append(", AddedToCurve");
            }

            if (CalculationRetry != 0)
            {
                sb.Append(", CalculationRetry=");
                sb.Append(CalculationRetry);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Resolves the time for this reportpoint, <see cref="IsTimeValid"/> will be
        /// updated accordingly.
        /// </summary>
        /// <param name="referencePointTimeInSecods">The reference point time in secods.</param>
        private void ResolveTime(float referencePointTimeInSecods)
        {
            Time = RelativeTime + referencePointTimeInSecods;
            // A negative result is clamped to 0. For example, RelativeTime -5 with a reference at
            // 3 s gives -2, which becomes 0.
            if (Time < 0.0)
                Time = 0;
            IsTimeValid = true;
        }

        /// <summary>
        /// Tries to resolve the time of the refenence point to this report point..
        /// </summary>
        /// <param name="referencePointId">The reference point id.</param>
        /// <param name="referencePointTimeInSeconds">The reference point time in seconds.</param>
        /// <returns><c>true</c> if the time of the reference point was used to resolve the
        /// time of this report point; otherwise <c>false</c>.</returns>
        public bool TryResolveTimeReferencePoint(int referencePointId, float referencePointTimeInSeconds)
        {
            if (this.ReferencePointId != referencePointId)
            {
                return false;
            }

            ResolveTime(referencePointTimeInSeconds);
            return true;
        }

        /// <summary>
        /// A specific method for pending report point in incremental reportpoint calculation.
        /// In this situation it is sufficient to make the report point time based also when
        /// the target reference point has not been received. The result is that
        /// the report point value follows the response as a reference point. After
        /// each new calculated report point we calculate again.
        /// This methods is used when the run method doesn't support reference points
        /// found in methods,  but only incremental mde.
        /// If the run methods support incremetal and reference point calculations the
        /// standard method for pending report points are used (WaitUntilFinish = true).
        /// </summary>
        public void ChangeReportPointToNonTimeBasedReportPoint()
        {
            // The time becomes the raw relative offset, with no reference point time added and no
            // clamping at zero.
            Time = RelativeTime;
            IsTimeValid = true;
        }

        /// <summary>
        /// Check whether the pending report point is ready for calculations
        /// </summary>
        /// <param name="currentTime">The curve time now</param>
        /// <returns>True if the reference time plus half the window size is less than the current time</returns>
        public bool IsTimeReadyForCalculations(float currentTime)
        {
            if (!IsTimeValid)
            {
                return false;
            }

            return RequiredCurveTimeForCalculations < currentTime;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public PendingReportPoint Clone()
        {
            // This is a shallow copy, so the clone shares the PendingRPointCounter reference with
            // the original.
            return (PendingReportPoint)this.MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Compares this instance with another by the curve time required for calculations.
        /// </summary>
        /// <returns>The sign of the difference of the required curve times.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="other"/> is <c>null</c>.</exception>
        public int CompareTo(PendingReportPoint other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            else
            {
                // The sign is taken of a float difference. Two unresolved points compare as equal,
                // since MaxValue minus MaxValue is 0.
                return Math.Sign(this.RequiredCurveTimeForCalculations - other.RequiredCurveTimeForCalculations);
            }
        }
    }
}
