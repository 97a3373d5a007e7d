/*
 * Describes one entry the user can add as an instrument activity: its action type, display name,
 * purpose and optional ToolData. Instances are read-only after construction, except for the icon,
 * which code inside the assembly may set later.
 */
using System.Diagnostics.CodeAnalysis;

using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Models
{
    #region InstrumentActionAddItem (public)

    /// <summary>
    /// Presentation layer models for instrument action add activity.
    /// </summary>
    public class InstrumentActionAddItem
    {
        /// <summary>
        /// The values are distinct entries, not combinable bits, so no Flags attribute applies.
        /// </summary>
        [SuppressMessage("Design", "CA1027:Mark enums with FlagsAttribute", Justification = "Analyzer is confused by the missing Prime = 6")]
        public enum InstrumentActionAddType
        {
            /// <summary>
            /// Values 0 through 5 are numbered in order from here.
            /// </summary>
            Tool = 0,
            MethodNew,
            MethodOpen,
            SetTrayTemperature,
            SetAnalysisTemperature,
            ChipManagement,
            // 6 was Prime - for instrument control commands - unused
            Desorb = 7,
            SystemCheck,
            Normalize,
            Shutdown,
            SolratoTerminal,
            DipCheck,
            ChangeSolution,
            RefreshSolution,
            DesorbAndSanitize,
            Wait,
            BufferConfiguration,
            ImmobilizationCheckpoint,
            InteractiveRun
        }

        public InstrumentActionAddItem(InstrumentActionAddType actionType, string actionName, string purpose, ToolData toolData)
        {
            ToolData = toolData;
            ActionType = actionType;
            ActionName = actionName;
            ActionPurpose = purpose;
        }

        public ToolData ToolData { get; }
        public InstrumentActionAddType ActionType { get; }
        public string ActionName { get; }
        public string ActionPurpose { get; }
        /// <summary>
        /// This is the only property not set by the constructor, and it stays null until internal
        /// code assigns it.
        /// </summary>
        public string ActionIcon { get; internal set; }
    }

    #endregion InstrumentActionAddItem (public)
}
