/*
 * Holds one selectable option for a checkbox page: its title, checked state, tooltip, the
 * experiments it brings in and the buffer position it asks for. The experiment list starts empty
 * and can only be filled, not replaced.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.ToolDriver.Models
{

    public class CheckBox
    {
        public CheckBox()
        {
            ExperimentList = new List<Experiment>();
        }
        public string Title { get; set; }
        public bool State { get; set; }
        public List<Experiment> ExperimentList { get; }
        public string Tooltip { get; set; }
        public BufferPosition FinalBufferPosition { get; set; }
    }
}
