/*
 * Holds one solution's simulation parameters; SimulatorSolutionLoader fills Conc, Ka, Kd, RMax and
 * Ri per flowcell. flowCells lists the flowcells already loaded so duplicates can be rejected, and
 * IsRegeneration is one flag for the whole solution.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun.Simulator
{
    internal class SimulatorSolution
    {
        public string Solution { get; set; }
        public SimulatorAnalyteParameter Conc { get; private set; } = new SimulatorAnalyteParameter();
        public SimulatorAnalyteParameter Ka { get; private set; } = new SimulatorAnalyteParameter();
        public SimulatorAnalyteParameter Kd { get; private set; } = new SimulatorAnalyteParameter();
        public SimulatorAnalyteParameter RMax { get; private set; } = new SimulatorAnalyteParameter();
        public SimulatorAnalyteParameter Ri { get; private set; } = new SimulatorAnalyteParameter();
        public List<int> flowCells { get; private set; } = new List<int>();
        public bool IsRegeneration { get; set; }

        public SimulatorSolution(string solutionName)
        {
            Solution = solutionName;
        }
    }
}
