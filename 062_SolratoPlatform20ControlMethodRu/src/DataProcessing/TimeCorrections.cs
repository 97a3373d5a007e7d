namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// An ordered list of corrections by start time, each in force until the next one; corrections
    /// close in time or value are merged.
    /// </summary>
    public class TimeCorrections : ITimeCorrector
    {
        private List<TimeCorrection> _timeCorrections = new List<TimeCorrection>();

        public int Count
        {
            get { return this._timeCorrections.Count; }
        }

        /// <summary>
        /// Adds the time correction at end of the list List and pools it if
        /// it can be added with any previous time correction.
        /// </summary>
        private static void AddAtEndOfListAndPoolIfPossible(List<TimeCorrection> list, TimeCorrection correction)
        {
            if (list.Count > 0)
            {
                TimeCorrection lastCorrection = list[list.Count - 1];

                // First look at correction since that is the likely outcome the most often
                if (Math.Abs(correction.Correction - lastCorrection.Correction) < 0.001)
                {
                    return;
                }

                //// Since we use the time as an index we should not have too small 
                //// time differences 
                if (lastCorrection.FromTimeInCentiSeconds == correction.FromTimeInCentiSeconds)
                {
                    if (correction.FromTimeMillis >= lastCorrection.FromTimeMillis)
                    {
                        list[list.Count - 1] = correction;
                    }

                    return;
                }
            }

            list.Add(correction);
        }

        /// <summary>
        /// Insert the TimeCorrection object into the list and pool it if possible.
        /// The object is added to the processed and suorted list of TimeCorrections
        /// </summary>
        private void InsertAndPoolIfPossible(TimeCorrection correction)
        {
            // Sorting by start before pooling lets the pooling rules see the entries in time
            // order; that order is all the list ever relies on.
            var workList = new List<TimeCorrection>(new List<TimeCorrection>(GetTimeCorrectionArray()) { correction }).OrderBy(c => c.FromTimeMillis).ToList();

            // Pool if possible
            var newList = new List<TimeCorrection>(workList.Count);

            foreach (TimeCorrection c in workList)
            {
                AddAtEndOfListAndPoolIfPossible(newList, c);
            }

            this._timeCorrections = newList;
        }

        public void AddNewTimeCorrection(int fromTimeMillis, float timeCorrectionInSeconds)
        {
            // Round the correction to whole milliseconds, half up.
            timeCorrectionInSeconds = (float)(Math.Floor((timeCorrectionInSeconds * 1000.0f) + 0.5f) / 1000.0);

            var newCorrection = new TimeCorrection(fromTimeMillis, timeCorrectionInSeconds);

            bool append = true;
            if (this._timeCorrections.Count > 0)
            {
                // Ignore time corrections that are before our last one!
                // (Might be requested based on command-instrument time)
                if (this._timeCorrections[this._timeCorrections.Count - 1].FromTimeInCentiSeconds > (fromTimeMillis / 10))
                {
                    append = false;
                }
            }

            if (append)
            {
                // Normal, add to end of list
                AddAtEndOfListAndPoolIfPossible(this._timeCorrections, newCorrection);
            }
            else
            {
                // we need to insert the time correction and pool it, not a normal operation at all
                this.InsertAndPoolIfPossible(newCorrection);
            }
        }

        public float GetTimeCorrection(int timeMillis)
        {
            bool isTimeWithAppliedTimeCorrectionInterpolationOutside = true;
            // Looks from newest to oldest for the last correction starting at or before the given
            // time; times before the first correction get 0.
            for (int i = this._timeCorrections.Count - 1; i >= 0; i--)
            {
                if (this._timeCorrections[i].FromTimeMillis <= timeMillis)
                {
                    // Since it is valid at this time also check the outer limit to interpolate on it
                    if (isTimeWithAppliedTimeCorrectionInterpolationOutside)
                    {
                        return this._timeCorrections[i].Correction;
                    }
                    else
                    {
                        // Do the linear interpolation (straight line!!)

                        // Outer limit is last from the list if any otherwise true
                        // This means that targetTime is between ith citem and outer limit with left part as outer limit  and right is i item
                        // moving all to the left hand side so that we have only the time difference left to compensate for
                        int targetTimeCorr = Common.SecondsToMillis(this._timeCorrections[i].Correction);

                        // The use timeMillis to check the time correction
                        if (timeMillis + targetTimeCorr <= this._timeCorrections[i + 1].FromTimeMillis)
                        {
                            return this._timeCorrections[i].Correction;
                        }
                        else
                        {
                            // For example, with the next start 5000 ms, time 4900 ms and a
                            // correction of 0.2 s, millisBeforeNext is 100 and scaleFactor is 1 -
                            // 100/200 = 0.5.
                            int millisBeforeNext = (this._timeCorrections[i + 1].FromTimeMillis - timeMillis);
                            // A zero found correction cannot reach this branch, because the check
                            // above already returned.
                            double scaleFactor = (1.0 - (millisBeforeNext / (double)targetTimeCorr));
                            double corr = this._timeCorrections[i + 1].Correction * scaleFactor;
                            return Common.MillisToSeconds(millisBeforeNext) + (float)corr;
                        }
                    }
                }

                isTimeWithAppliedTimeCorrectionInterpolationOutside = false;
            }

            return 0.0f;
        }

        /// <summary>
        /// Apply the correction to a certain point in time
        /// </summary>
        /// <param name="rawTimeMillis">The time to apply the correction to.</param>
        /// <returns>The corrected time.</returns>
        public int GetCorrectedTimeMillis(int rawTimeMillis)
        {
            return rawTimeMillis + Common.SecondsToMillis(this.GetTimeCorrection(rawTimeMillis));
        }

        public bool IsEmpty()
        {
            return this._timeCorrections.Count == 0;
        }

        /// <summary>
        /// Retrieves a deep copy of all the time corrections.
        /// </summary>
        /// <returns>An array copy of time corrections</returns>
        public TimeCorrection[] GetTimeCorrectionArray()
        {
            // TimeCorrection is a struct, so the array holds copies and changing it leaves this
            // list as it was.
            return this._timeCorrections.ToArray();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var t in this._timeCorrections)
            {
                sb.Append(" {");
                sb.Append(t.ToString());
                sb.AppendLine("}");
            }

            return sb.ToString();
        }
    }
}
