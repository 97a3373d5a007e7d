using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// The tool definitions
    /// </summary>
    public sealed class ToolDefinitions
    {
        /// <summary>
        /// An empty tool configuration
        /// </summary>
        public static ToolDefinitions Empty => new ToolDefinitions(Enumerable.Empty<ToolData>(), Enumerable.Empty<ToolReport>());

        /// <summary>
        /// Constructor of tool configurations
        /// </summary>
        public ToolDefinitions(IEnumerable<ToolData> toolData, IEnumerable<ToolReport> reports)
        {
            // Tool ids and report names must be unique, ignoring case, or ToDictionary throws. A
            // null sequence throws ArgumentNullException.
            Tools = toolData.ToDictionary(tool => tool.Id, StringComparer.OrdinalIgnoreCase);
            Reports = reports.ToDictionary(report => report.ReportName, StringComparer.OrdinalIgnoreCase);
        }

        private Dictionary<string, ToolData> Tools { get; }
        private Dictionary<string, ToolReport> Reports { get; }

        /// <summary>
        /// Tries to get tool definition
        /// </summary>
        /// <param name="id">tool identifier</param>
        /// <param name="definition">tool definition</param>
        /// <returns>if the tool was found</returns>
        public bool TryGetTool(string id, out ToolData definition)
        {
            return Tools.TryGetValue(id, out definition);
        }

        /// <summary>
        /// Tries to get the XML report associated with a certain report name
        /// </summary>
        /// <param name="reportName">report name</param>
        /// <param name="report">report</param>
        /// <returns>if the tool was found</returns>
        public bool TryGetReport(string reportName, out ToolReport report)
        {
            return Reports.TryGetValue(reportName, out report);
        }

        /// <summary>
        /// Adds a report
        /// </summary>
        /// <param name="name">report name</param>
        /// <param name="report">report to add</param>
        public void AddReport(string name, ToolReport report)
        {
            // The key is the name given here, not report.ReportName, so the two may differ. A name
            // that already exists throws ArgumentException.
            Reports.Add(name, report);
        }

        /// <summary>
        /// Removes a report
        /// </summary>
        /// <param name="name">report name</param>
        public void RemoveReport(string name)
        {
            // Removing a name that is not present does nothing.
            Reports.Remove(name);
        }

        /// <summary>
        /// All available tools
        /// </summary>
        public IEnumerable<ToolData> AllTools => Tools.Values;

        /// <summary>
        /// All available reports
        /// </summary>
        public IEnumerable<ToolReport> AllReports => Reports.Values;

        /// <summary>
        /// Merges a collection of tool definitions
        /// </summary>
        /// <param name="definitions">The tool configuration to merge</param>
        /// <returns>A merged tool configuration</returns>
        public static ToolDefinitions Merge(IEnumerable<ToolDefinitions> definitions)
        {
            var definitionList = definitions.ToList();
            // Later definitions override earlier ones that have the same id or report name,
            // ignoring case. This is the opposite of the rack merge, where the first one wins.
            var tools = ToolDefinitions.Merge(definitionList.SelectMany(defs => defs.AllTools), t => t.Id);
            var reports = ToolDefinitions.Merge(definitionList.SelectMany(defs => defs.AllReports), t => t.ReportName);
            return new ToolDefinitions(tools, reports);
        }

        private static IEnumerable<T> Merge<T>(IEnumerable<T> items, Func<T, string> key)
        {
            var map = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in items)
            {
                // The indexer overwrites, so the last item with a given key is kept.
                map[key(item)] = item;
            }

            return map.Values;
        }
    }
}
