/*
 * Stores on/off flags for the plot view's panels, excluded data display and curve markers; all
 * default to false.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot
{
    public class PlotGuiStateEntity
    {
        public bool IsThumbnailsVisible { get; set; }

        public bool IsPlotsVisible { get; set; }

        public bool IsSensorgramsVisible { get; set; }

        public bool IsTableVisible { get; set; }

        public bool IsSettingsVisible { get; set; }

        public bool IsExcludedDataShown { get; set; }

        public bool IsCurveMarkersShown { get; set; }
    }
}
