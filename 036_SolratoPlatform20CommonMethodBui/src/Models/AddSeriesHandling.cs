/*
 * Two ISeriesFinder strategies that tag each positioning row with a series id and type without
 * comparing rows. One starts a new series id at each assay step; the other puts every row in
 * series 1. Neither does work in FindSeriesInAssayStep, because the id is assigned as each
 * candidate is added.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public sealed class AddAllInSameAssayStepToSameSeries : ISeriesFinder
    {
        #region Private properties

        /// <summary>
        /// Starts at 0 and is incremented in BeginNewAssayStep, so rows added before the first step
        /// call get series 0 and the first step's rows get series 1.
        /// </summary>
        private int CurrentSeriesID { get; set; }

        #endregion

        #region Public methods

        public void AddCandidate(object command, PositioningRow positioningRow)
        {
            positioningRow.SeriesId = CurrentSeriesID;
            positioningRow.SeriesType = "AssayStep";
        }

        #endregion

        #region Public events

        public void BeginNewAssayStep(IEnumerable<bool> usedChannels)
        {
            CurrentSeriesID++;
        }

        public void FindSeriesInAssayStep()
        {
            //do nothing
        }

        #endregion
    }

    public sealed class AddAllToSameSeries : ISeriesFinder
    {
        #region Public methods

        public void BeginNewAssayStep(IEnumerable<bool> a)
        {
            // do nothing
        }

        public void AddCandidate(object a, PositioningRow positioningRow)
        {
            positioningRow.SeriesId = 1;
            positioningRow.SeriesType = "AddAll";
        }

        public void FindSeriesInAssayStep()
        {
            //do nothing
        }

        #endregion
    }
}
