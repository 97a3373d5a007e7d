/*
 * Immutable pair of an experiment name and its time, set once in the constructor.
 */
namespace  Solrato.Platform20.Control.ToolDriver.Services
{
    public class ExperimentTime
    {
        public string Name { get; }
        public double Time { get; }
        public ExperimentTime(string name, double time)
        {
            Name = name;
            Time = time;
        }
    }
}
