/*
 * Pairs a display string with a TimeSpan; ToString returns that string, so list controls show it.
 */
using System;

namespace InstrumentSimulator
{
    internal class StandbyTimeItem
    {
        public string Display { get; }
        public TimeSpan Time { get; }

        public StandbyTimeItem(string display, TimeSpan time)
        {
            Display = display;
            Time = time;
        }

        public override string ToString()
        {
            return Display;
        }
    }
}
