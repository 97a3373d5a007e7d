/*
 * Immutable cycle event whose time is held both in whole milliseconds and in float seconds. The
 * public constructor derives seconds from milliseconds. Shifting the event along x works in
 * seconds and derives milliseconds back from the result, so both fields describe the same instant
 * up to rounding.
 */
using System;
using Solrato.Platform20.Common.Instrument.CycleEventFormatting;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class CycleEventModel : ICycleEventReadOnly
    {
        public short EventId { get; }
        public int EventTime { get; }
        public float EventTimeInSeconds { get; }
        public string EventParameters { get; }
        
        public CycleEventModel(short eventId, int eventTime, string eventParameters) : this(eventId, eventTime, ConvertToSeconds(eventTime), eventParameters)
        {
        }
        
        /// <summary>
        /// This overload is chosen by its float argument; millisecond input goes to the public int
        /// constructor, so an int argument never reaches this one.
        /// </summary>
        private CycleEventModel(short eventId, float eventTimeInSeconds, string eventParameters) : this(eventId, ConvertToMilliseconds(eventTimeInSeconds), eventTimeInSeconds, eventParameters)
        {
        }
        
        private CycleEventModel(short eventId, int eventTime, float eventTimeInSeconds, string eventParameters)
        {
            EventId = eventId;
            EventTime = eventTime;
            EventTimeInSeconds = eventTimeInSeconds;
            EventParameters = eventParameters;
        }

        public CycleEventModel WithXAlignment(float xAlignment)
        {
            // Returns a new event instead of changing this one; for example, 2.0 s shifted by 0.25
            // gives 2.25 s and 2250 ms.
            return new CycleEventModel(EventId, EventTimeInSeconds + xAlignment, EventParameters);
        }

        private static float ConvertToSeconds(int milliseconds)
        {
            return milliseconds / 1000f;
        }

        private static int ConvertToMilliseconds(float seconds)
        {
            // Halves round away from zero, so 2.5 ms becomes 3 and -2.5 ms becomes -3.
            return (int) Math.Round(1000f * seconds, MidpointRounding.AwayFromZero);
        }
    }
}
