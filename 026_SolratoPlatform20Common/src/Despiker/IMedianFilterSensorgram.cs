using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Despiker
{
    /// <summary>
    /// Class for handling despiking of sensorgram data according to described parameters.
    /// </summary>
    public interface IMedianFilterSensorgram
    {
        /// <summary>
        /// Sets the despiking configuration parameters.
        /// </summary>
        /// <param name="parameters">Parameter names and their values</param>
        void SetConfigParameters(Dictionary<string, float> parameters);

        /// <summary>
        /// Gets the despiking configuration parameters.
        /// </summary>
        /// <returns>Parameter names and their values</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        Dictionary<string, float> GetConfigParameters();

        /// <summary>
        /// Length of the data to despike after the event, and optionally before
        /// </summary>
        /// <param name="value">Length in number of data points</param>
        /// <param name="level">Whether to set this in the level assay part or the kinetics part</param>
        void SetLengthToFilter(int value, bool level);

        /// <summary>
        /// Filter size. <br/>
        /// This is the radius (in number of data points) of the window around the point being
        /// handled that will contribute to the data.
        /// </summary>
        /// <param name="value">New value</param>
        /// <param name="level">Whether to set this in the level assay part or the kinetics part</param>
        void SetFilterSize(double value, bool level);

        /// <summary>
        /// Pre data length. <br/>
        /// Negative value indicate that despiking also occurs before the event.
        /// </summary>
        /// <param name="value">New value</param>
        /// <param name="level">Whether to set this in the level assay part or the kinetics part</param>
        void SetStartOffsetFromEvent(int value, bool level);

        /// <summary>
        /// Adds an event (inject time). An event is a time where despiking ends and begins.
        /// The despiking spans over a short time, after the event, where data may behave
        /// differently from the rest because of the interaction being different there.
        /// Also, the analyte may contain delay lines which may cause data to have an artificial
        /// increase after the event.
        /// </summary>
        /// <param name="eventTimes">Event times (injection times)</param>
        /// <param name="levels">List of levels for each event (true => level, false => kinetics)</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        void AddEvents(List<float> eventTimes, List<bool> levels = null);

        /// <summary>
        /// Adds an event (inject time). For kinetics assay by default.
        /// </summary>
        /// <param name="time">time of the inject event</param>
        void AddEventTime(float time);

        /// <summary>
        /// Adds an event (inject time).
        /// </summary>
        /// <param name="injectEvent"></param>
        void AddEvent(InjectEvent injectEvent);

        /// <summary>
        /// Used to add all the despiked data at once
        /// </summary>
        /// <param name="time">time data, parallel to values</param>
        /// <param name="values">values to filter</param>
        /// <param name="events">Event times</param>
        /// <param name="levels">List of levels for each event (true => level, false => kinetics)</param>
        /// <returns>the filtered values</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        double[] AddAllData(float[] time, double[] values, float[] events, bool[] levels = null);

        /// <summary>
        /// Filter a list of time data. Parallel to values data.
        /// </summary>
        /// <param name="time">List of time. Parallel to values</param>
        /// <param name="values">List of values</param>
        /// <returns>the filtered values</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
        List<double> AddData(ref List<float> time, IReadOnlyList<double> values);

        /// <summary>
        /// Filters one time point data
        /// </summary>
        /// <param name="time">The time</param>
        /// <param name="value">The value</param>
        /// <returns>Filtered value, or NaN if still not enough data for filtering</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
        double AddData(ref float time, double value);

        /// <summary>
        /// Will ends of the last events and return the remaining buffered data
        /// </summary>
        /// <param name="time">List of time. Parallel to values</param>
        /// <returns>the filtered values, from time until the end of despiking after last event</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
        List<double> FlushLastData(ref List<float> time);

        /// <summary>
        /// Adds an inject event whose filter settings follow from the inject and the flow.
        /// </summary>
        void CreateAndAddEvent(float time, bool isHighLevelDistortEvent, double? flowRate, bool useHighFlowSettings);

        /// <summary>
        /// Filters the data; returns the times and values that can be given out so far.
        /// </summary>
        Tuple<List<float>, List<double>> AddData(float[] time, double[] values);
    }
}
