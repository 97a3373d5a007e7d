/*
 * The surface wash part of a ligand test injection, created as the first child of
 * LigandTestInjectCommand, whose UseSurfaceWash setter keeps this command's flag in step. When
 * position rows are refreshed, it adds or removes one Wash row to match the flag and then runs the
 * base refresh on the adjusted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    public sealed class LigandTestInjectSurfaceWashCommand : BaseImmobilizationCommand
    {
        #region Constructors

        public LigandTestInjectSurfaceWashCommand() { }

        public LigandTestInjectSurfaceWashCommand(string name, int nameIdentifier)
            : base(CommandType.ImmobilizationLigandTestInjectionSurfaceWash, name, nameIdentifier)
        {
        }
        #endregion Constructors

        #region Public methods

        #region ICommand methods

        public override void RefreshPositionsRows(List<ICommandPositionRow> positionRows, List<ChannelSelection> channelSelections)
        {
            // Checked before the wash logic because the All and Any calls below would fail on a
            // null list.
            if (positionRows == null)
            {
                throw new ArgumentNullException(nameof(positionRows));
            }

            // Refreshing again with the same flag changes nothing. With the flag on, a wash row is
            // added only if none exists; with it off, only the first wash row found is removed, so
            // removing several wash rows would take several refreshes.
            if (UseSurfaceWash)
            {
                // All returns true on an empty list, so an empty row list also gets a wash row.
                if (positionRows.All(x => x.PositionRowType != PositionRowType.Wash))
                {
                    // Surface wash is on and no wash row exists yet -> Wash Row is added.
                    AddPositionsRow(positionRows, channelSelections, PositionRowType.Wash, SolutionName, 1);
                }
            }
            else
            {
                // Surface wash is off, check whether a Wash Row has been inserted
                if (!UseSurfaceWash && positionRows.Any(x => x.PositionRowType == PositionRowType.Wash))
                {
                    // Wash Row insertion CheckBox has been changed OFF -> Wash Row is removed.
                    positionRows.Remove(positionRows.First(x => x.PositionRowType == PositionRowType.Wash));
                }
            }
            // The base refresh runs after the wash row is added or removed, so it sees the final
            // set of rows.
            base.RefreshPositionsRows(positionRows, channelSelections);
        }
        #endregion ICommand methods
        #region IMethodBuilderCommand Members

        public override string SolutionName { get; set; }
        /// <summary>
        /// Written by the parent test inject command's UseSurfaceWash setter and read by
        /// RefreshPositionsRows to decide whether a wash row belongs in the list.
        /// </summary>
        public bool UseSurfaceWash { get; set; }
        public bool BaselineReportPoint { get; set; }
        #endregion IMethodBuilderCommand Members
        #endregion Public methods
    }
}
