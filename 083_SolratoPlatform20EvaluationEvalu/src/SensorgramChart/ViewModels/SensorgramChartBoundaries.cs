/*
 * Picks the outermost boundary lines from the lines an IBoundaryLine source supplies. Among
 * vertical lines, the smallest position is the left boundary and the largest is the right; among
 * horizontal lines, the smallest is the bottom and the largest is the top. Each of the four
 * results is computed on first read and then cached. The caches are cleared by the update-module
 * trigger registered in the constructor, by BoundaryLineChanged, or by
 * SensorgramBoundariesValuesChangedFromViewModel. Each clearing is followed by change
 * notifications, so bound views read the four properties again and refill the caches.
 */
using System.Linq;
using System.Collections.Generic;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public class SensorgramChartBoundaries : ValidationBase
    {
        internal IBoundaryLine BoundaryLineConnection { get; }

        /// <summary>
        /// Returns a new list copy on every read, or null when no source was given.
        /// </summary>
        public List<IChartBoundary> BoundaryLines => BoundaryLineConnection?.BoundaryLines.ToList();

        private IChartBoundary _leftBoundary;
        private IChartBoundary _rightBoundary;
        private IChartBoundary _topBoundary;
        private IChartBoundary _bottomBoundary;

        public SensorgramChartBoundaries(IBoundaryLine boundaryLineConnection, IUpdateModule updater)
        {
            // When the boundary model raises its values-changed trigger, the update module calls
            // SensorgramBoundariesValuesChangedFromModel, which clears the cached boundaries and
            // announces the change.
            updater?.RegisterUpdateDependency(new List<Trigger> { UpdateChartSettingsTriggers.SensorgramBoundariesValuesChangedFromBoundaryModel },
                                                                  SensorgramBoundariesValuesChangedFromModel, Enumerable.Empty<Trigger>());

            BoundaryLineConnection = boundaryLineConnection;
        }

        private IChartBoundary LeftBoundaryLine()
        {
            // Starting at double.MaxValue lets any finite position win, and with no vertical lines
            // the result stays null. Example: positions 5, 12 and 3 give the line at 3. The strict
            // comparison keeps the first of several equal positions.
            double smallestPosition = double.MaxValue;
            IChartBoundary leftBoundary = null;
            foreach (var boundary in BoundaryLines.Where(b => !b.Horizontal))
            {
                if (boundary.Position < smallestPosition)
                {
                    leftBoundary = boundary;
                    smallestPosition = boundary.Position;
                }
            }

            return leftBoundary;
        }

        private IChartBoundary RightBoundaryLine()
        {
            // Mirror of the left search, starting at double.MinValue: positions 5, 12 and 3 give
            // the line at 12.
            double biggestPosition = double.MinValue;
            IChartBoundary rightBoundary = null;
            foreach (var boundary in BoundaryLines.Where(b => !b.Horizontal))
            {
                if (boundary.Position > biggestPosition)
                {
                    rightBoundary = boundary;
                    biggestPosition = boundary.Position;
                }
            }

            return rightBoundary;
        }

        private IChartBoundary BottomBoundaryLine()
        {
            double smallestPosition = double.MaxValue;
            IChartBoundary bottomBoundary = null;
            // Only horizontal lines count here, so a vertical line never becomes the top or bottom
            // boundary.
            foreach (var boundary in BoundaryLines.Where(b => b.Horizontal))
            {
                if (boundary.Position < smallestPosition)
                {
                    bottomBoundary = boundary;
                    smallestPosition = boundary.Position;
                }
            }

            return bottomBoundary;
        }

        private IChartBoundary TopBoundaryLine()
        {
            double biggestPosition = double.MinValue;
            IChartBoundary topBoundary = null;
            foreach (var boundary in BoundaryLines.Where(b => b.Horizontal))
            {
                if (boundary.Position > biggestPosition)
                {
                    topBoundary = boundary;
                    biggestPosition = boundary.Position;
                }
            }

            return topBoundary;
        }

        /// <summary>
        /// The first result is cached until the boundary lines are announced as changed; a null
        /// result is searched again on the next read.
        /// </summary>
        public IChartBoundary LeftBoundary => _leftBoundary ?? (_leftBoundary = LeftBoundaryLine());

        public IChartBoundary RightBoundary => _rightBoundary ?? (_rightBoundary = RightBoundaryLine());

        public IChartBoundary TopBoundary => _topBoundary ?? (_topBoundary = TopBoundaryLine());

        public IChartBoundary BottomBoundary => _bottomBoundary ?? (_bottomBoundary = BottomBoundaryLine());

        /// <summary>
        /// The notifications go out before the lines are told that their positions moved, and
        /// reading the four properties here fills any empty cache.
        /// </summary>
        internal void BoundaryLineScreenPositionUpdated()
        {
            RaisePropertyChanged(() => LeftBoundary);
            RaisePropertyChanged(() => RightBoundary);
            RaisePropertyChanged(() => TopBoundary);
            RaisePropertyChanged(() => BottomBoundary);
            LeftBoundary.PositionUpdated();
            RightBoundary.PositionUpdated();
            TopBoundary.PositionUpdated();
            BottomBoundary.PositionUpdated();
        }

        /// <summary>
        /// Called when the set of lines itself may differ, so the list is announced as well as the
        /// four boundaries derived from it.
        /// </summary>
        public void BoundaryLineChanged()
        {
            RaisePropertyChanged(() => BoundaryLines);
            UpdateLineValuesAndMargins();
        }

        private void UpdateLineValuesAndMargins()
        {
            _leftBoundary = null;
            _rightBoundary = null;
            _topBoundary = null;
            _bottomBoundary = null;
            RaisePropertyChanged(() => LeftBoundary);
            RaisePropertyChanged(() => RightBoundary);
            RaisePropertyChanged(() => TopBoundary);
            RaisePropertyChanged(() => BottomBoundary);
        }

        private void SensorgramBoundariesValuesChangedFromModel()
        {
            BoundaryLineChanged();
        }

        /// <summary>
        /// Clears and re-announces only the four derived boundaries; BoundaryLines is not
        /// announced.
        /// </summary>
        public void SensorgramBoundariesValuesChangedFromViewModel()
        {
            UpdateLineValuesAndMargins();
        }
    }
}
