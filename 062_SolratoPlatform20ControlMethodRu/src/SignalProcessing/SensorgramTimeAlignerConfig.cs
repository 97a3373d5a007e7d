/*
 * Holds the time-aligner settings and passes them to a new per-run aligner. Load reads MinTime,
 * MaxTime and DefaultDelay in seconds from the INI section and stores them as milliseconds.
 */
using Solrato.Platform20.Control.MethodRun.DataProcessing;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    public class SensorgramTimeAlignerConfig
    {
        public bool Enabled { get; private set; }
        public int MinTimeMillis { get; private set; }
        public int MaxTimeMillis { get; private set; }
        public int DefaultDelayTimeMillis { get; private set; }

        public SensorgramTimeAlignerConfig(bool enabled)
        {
            Enabled = enabled;
            MinTimeMillis = 0;
            // Load falls back to 25 s instead, so a loaded section without MaxTime gives 25000 ms.
            MaxTimeMillis = 5 * 1000;
            DefaultDelayTimeMillis = 0;
        }

        internal void Load(IniSection section)
        {
            Enabled = section.GetBool("Enabled", true);
            // The cast truncates toward zero; for example, 1.2345 s gives 1234.5, which becomes
            // 1234 ms.
            MinTimeMillis = (int)(1000 * section.GetFloat("MinTime", 0.0f));
            MaxTimeMillis = (int)(1000 * section.GetFloat("MaxTime", 25.0f));
            DefaultDelayTimeMillis = (int)(1000 * section.GetFloat("DefaultDelay", 0.0f));
        }

        internal SensorgramTimeAlignerForRun CreateSensorgramTimeAlignerForRun()
        {
            return new SensorgramTimeAlignerForRun(Enabled, MinTimeMillis, MaxTimeMillis, DefaultDelayTimeMillis);
        }
    }
}
