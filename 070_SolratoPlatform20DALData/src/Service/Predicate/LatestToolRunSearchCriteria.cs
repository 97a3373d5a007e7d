/*
 * Builds an ActivityHistory filter limited to desorb, sanitize, normalize, change-all,
 * system-check and shutdown tool runs. The six category criteria are private and start Selected,
 * so callers can narrow the result only by instrument. Setting InstrumentId selects or deselects
 * the instrument criterion. BuildExpression joins the six with | and combines them with the
 * instrument criterion using &.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class LatestToolRunSearchCriteria
    {
        /// <summary>
        /// With no access modifier these are private, so outside code cannot change their Selected
        /// flags.
        /// </summary>
        BooleanFilterCriteria<ActivityHistory> ToolDesorbCriteria { get; }
        BooleanFilterCriteria<ActivityHistory> ToolSanitizeCriteria { get; }
        BooleanFilterCriteria<ActivityHistory> ToolNormalizeCriteria { get; }
        BooleanFilterCriteria<ActivityHistory> ToolChangeAllCriteria { get; }
        BooleanFilterCriteria<ActivityHistory> ToolSystemCheckCriteria { get; }
        BooleanFilterCriteria<ActivityHistory> ToolShutdownCriteria { get; }
        BooleanFilterCriteria<ActivityHistory> InstrumentCriteria { get; }

        private int? _instrumentId;
        public int? InstrumentId
        {
            get => _instrumentId;
            set
            {
                // A non-null id such as 3 selects InstrumentCriteria, and null deselects it.
                _instrumentId = value;
                InstrumentCriteria.Selected = _instrumentId != null;
            }
        }

        public LatestToolRunSearchCriteria()
        {
            #region Tool Criterias
            // Same predicate as the matching activity-history criterion, but Selected is set to
            // true in the object initializer right after construction.
            ToolDesorbCriteria =
                new BooleanFilterCriteria<ActivityHistory>(s => s.RunType.Application == "ToolDriver" &&
                                                                s.RunType.TypeOfRun == "Desorb112" &&
                                                                s.RunType.ServiceModeRequired == false) {Selected = true};

            ToolSanitizeCriteria =
                new BooleanFilterCriteria<ActivityHistory>(s => s.RunType.Application == "ToolDriver" &&
                                                                s.RunType.TypeOfRun == "Sanitize112" &&
                                                                s.RunType.ServiceModeRequired == false) { Selected = true };

            // Normalize and Shutdown112 have no ServiceModeRequired condition, so service-mode
            // runs of these types match too.
            ToolNormalizeCriteria =
                new BooleanFilterCriteria<ActivityHistory>(s => s.RunType.Application == "ToolDriver" &&
                                                                s.RunType.TypeOfRun == "Normalize") { Selected = true };

            ToolChangeAllCriteria =
                new BooleanFilterCriteria<ActivityHistory>(s => s.RunType.Application == "ToolDriver" &&
                                                                s.RunType.TypeOfRun == "ChangeAll112" &&
                                                                s.RunType.ServiceModeRequired == false) {Selected = true};

            ToolSystemCheckCriteria = new BooleanFilterCriteria<ActivityHistory>(s =>
                s.RunType.Application == "ToolDriver" && s.RunType.TypeOfRun == "SystemCheck112" && s.RunType.ServiceModeRequired == false) { Selected = true };

            ToolShutdownCriteria =
                new BooleanFilterCriteria<ActivityHistory>(s => s.RunType.Application == "ToolDriver" &&
                                                                s.RunType.TypeOfRun == "Shutdown112") {Selected = true};
            #endregion

            // The lambda reads InstrumentId through this object, so it sees the property's current
            // value rather than a copy taken here.
            InstrumentCriteria = new BooleanFilterCriteria<ActivityHistory>(s =>
                s.Instrument.InstrumentId == InstrumentId, true);
        }

        /// <summary>
        /// The parentheses are needed because &amp; binds tighter than |. Without them only
        /// ToolShutdownCriteria would be combined with InstrumentCriteria.
        /// </summary>
        public PredicateExpression<ActivityHistory> BuildExpression()
        {
            return (ToolDesorbCriteria | ToolSanitizeCriteria | ToolNormalizeCriteria | ToolChangeAllCriteria |
                   ToolSystemCheckCriteria | ToolShutdownCriteria) & InstrumentCriteria;
        }
    }
}
