/*
 * Plain data record for one experiment: its name, integer time, definition and main text, and the
 * names of variables for user-defined minutes and seconds.
 */
namespace Solrato.Platform20.Control.ToolDriver.Models
{
    public class Experiment
    {
        public string Name { get; set; }
        public int Time { get; set; }
        public string UserDefinedTimeInMinutesVariableName { get; set; }
        public string UserDefinedTimeInSecondsVariableName { get; set; }
        public string Definition { get; set; }
        public string Main { get; set; }
    }
}
