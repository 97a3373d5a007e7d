/*
 * Offers a colour-by option for one boundary column type, and it creates at most one view model
 * for that type. The constructor passes the type's display name to the base class, keeps the
 * boundaries settings and the left-axis data source, and then fills the colour map.
 * CreateColorByToAdd looks through the existing roots and adds a new BoundaryValuesSource only
 * when none for the same column type is already there.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    /// <summary>
    /// Colour-by choice for one boundary column type; only CutOff gets a fixed colour
    /// per class.
    /// </summary>
    internal class BoundaryColorByChoice : ColorByChoice
    {
        private readonly BoundaryColumnType _boundaryColumnType;

        private readonly BoundariesSettings _model;

        private readonly ICurrentLeftAxisValues _dataSource;

        /// <summary>
        /// SetupColorMap runs last, after the fields are assigned, although it only reads
        /// _boundaryColumnType.
        /// </summary>
        internal BoundaryColorByChoice(BoundaryColumnType boundaryColumnType, BoundariesSettings model,
            ICurrentLeftAxisValues dataSource) : base(EnumDisplayNames.ToDisplayName(boundaryColumnType))
        {
            _boundaryColumnType = boundaryColumnType;
            _model = model;
            _dataSource = dataSource;
            SetupColorMap();
        }
        
        private void SetupColorMap()
        {
            // Only CutOff fills the map: values above the cut-off get the accepted colour and
            // values below it get the rejected colour. Every other column type leaves ColorMap
            // empty.
            if (_boundaryColumnType != BoundaryColumnType.CutOff) return;
            ColorMap.Add(BoundaryValuesSource.AboveCutOff, ChartColor.AcceptedBoundaries);
            ColorMap.Add(BoundaryValuesSource.BelowCutOff, ChartColor.RejectedBoundaries);
        }
        
        public override IEnumerable<ColorByChoiceViewModel> CreateColorByToAdd(IList<ColorByChoiceViewModel> targetRoots)
        {
            // The duplicate check is by column type, not by instance, so any existing root with
            // the same BoundaryColumnType stops a second one from being added.
            if (targetRoots.Select(r => r.PointSource)
                .Where(c => c is BoundaryValuesSource)
                .Cast<BoundaryValuesSource>()
                .Any(c => Equals(c.BoundaryColumnType, _boundaryColumnType)))
            {
                yield break;
            }

            var name = EnumDisplayNames.ToDisplayName(_boundaryColumnType);
            // Each call builds a new source from the same settings model and data source, wrapped
            // in a view model that points back to this choice.
            yield return new ColorByChoiceViewModel(new BoundaryValuesSource(_boundaryColumnType, _model, _dataSource),
                this, name);
        }
    }

}
