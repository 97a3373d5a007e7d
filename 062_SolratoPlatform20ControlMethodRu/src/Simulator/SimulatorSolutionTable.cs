/*
 * Loads a tab-separated table of simulated solutions that must begin with a fixed header line.
 * Rows with the same solution name, in any letter case, merge into one SimulatorSolution, with
 * each row adding one flowcell. Loading by file name stores failures as a pending exception
 * instead of throwing; callers fetch it with GetPendingException. Lookups treat a null name as
 * empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Solrato.Platform20.Control.MethodRun.Simulator
{
    internal class SimulatorSolutionTable : IPendingException
    {
        private Dictionary<string, SimulatorSolution> _table = new Dictionary<string, SimulatorSolution>(StringComparer.OrdinalIgnoreCase);
        private System.Exception _pendingException;

        private void LoadLine(string line)
        {
            // At least seven tab-separated cells are required. A shorter row throws
            // IndexOutOfRangeException, which is not an ApplicationException, so it reaches the
            // file loader without a line number.
            string[] parameters = line.Split('\t');
            string solutionName = parameters[0].Trim();

            SimulatorSolution solution;
            if (!_table.TryGetValue(solutionName, out solution))
            {
                solution = new SimulatorSolution(solutionName);
                _table[solutionName] = solution;
            }

            int flowCell = SimulatorSolutionLoader.LoadFlowCell(solution, parameters[1]);
            SimulatorSolutionLoader.LoadConc(solution, parameters[2], flowCell);
            SimulatorSolutionLoader.LoadKa(solution, parameters[3], flowCell);
            SimulatorSolutionLoader.LoadKd(solution, parameters[4], flowCell);
            SimulatorSolutionLoader.LoadRMax(solution, parameters[5], flowCell);
            SimulatorSolutionLoader.LoadRi(solution, parameters[6], flowCell);
            // A "yes" from an earlier row of the solution is kept: a row without the eighth column
            // leaves it, and a row saying no is reported as a conflicting setting.
            if (parameters.Length > 7)
            {
                SimulatorSolutionLoader.LoadRegeneration(solution, parameters[7], flowCell);
            }
        }

        /// <summary>
        /// The trimmed first line must start with the header, ignoring case; extra trailing columns
        /// are allowed. A reader with no lines loads nothing and raises no error.
        /// </summary>
        public void Load(TextReader reader)
        {
            int lineNumber = 0;
            try
            {
                string line = reader.ReadLine();
                if (line == null) return;
                lineNumber += 1;
                line = line.Trim();
                if (!line.StartsWith("Solution\tFc\tConc\tka\tkd\tRmax\tRI\tRegeneration", StringComparison.OrdinalIgnoreCase))
                {
                    // The message shows at most as many characters as the header has.
                    if (line.Length > "Solution\tFc\tConc\tka\tkd\tRmax\tRI\tRegeneration".Length)
                    {
                        line = line.Substring(0, "Solution\tFc\tConc\tka\tkd\tRmax\tRI\tRegeneration".Length);
                    }
                    throw new ApplicationException("Invalid header start - actual '" + line + "' <> expected: 'Solution\tFc\tConc\tka\tkd\tRmax\tRI\tRegeneration'");
                }

                while (true)
                {
                    line = reader.ReadLine();
                    if (line == null) break;
                    lineNumber += 1;
                    // Blank lines and lines starting with '#' are skipped but still counted. A '#'
                    // after leading spaces is not treated as a comment.
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    if (line.StartsWith("#")) continue;

                    LoadLine(line);
                }
            }
            catch (ApplicationException e)
            {
                throw new ApplicationException(string.Format("Line: {0} - ", lineNumber) + e.Message);
            }
        }

        public void Load(string fileName)
        {
            // A missing file is created containing only the header, and the table stays empty.
            if (!File.Exists(fileName))
            {
                File.WriteAllText(fileName, "Solution\tFc\tConc\tka\tkd\tRmax\tRI\tRegeneration", Encoding.UTF8);
                return;
            }
            try
            {
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing. The reader detects a byte order mark.
                using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using(var txtReader = new StreamReader(stream,Encoding.UTF8,true))
                    {
                        Load(txtReader);
                    }
                }
            }
            catch (ApplicationException e)
            {
                _pendingException = new ApplicationException("Failed to load '" + fileName + "' - " + e.Message);
            }
            catch (System.Exception e)
            {
                _pendingException = new ApplicationException("Failed to load '" + fileName + "' - " + e.Message);
            }
        }

        public bool IsKnownSolution(string solutionName)
        {
            return _table.ContainsKey(solutionName ?? "");
        }

        public SimulatorSolution GetKnownSolutionOrDefault(string solutionName)
        {
            SimulatorSolution savedSol;
            if (_table.TryGetValue(solutionName ?? "", out savedSol))
            {
                return savedSol;
            }
            // An unknown name gets a fresh, unnamed solution that is not added to the table.
            return new SimulatorSolution("");
        }


        /// <summary>
        /// With clear set, the stored exception is returned once and then dropped.
        /// </summary>
        public System.Exception GetPendingException(bool clear)
        {
            System.Exception ex = _pendingException;
            if (clear)
            {
                _pendingException = null;
            }
            return ex;
        }

    }
}
