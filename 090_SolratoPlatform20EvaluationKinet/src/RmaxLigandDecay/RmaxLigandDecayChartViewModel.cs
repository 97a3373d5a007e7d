using System;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
    /// <summary>
    /// Class that holds the necessary properties for an Rmax against Ligand decay chart. 
    /// </summary>
    public class RmaxLigandDecayChartViewModel : EvaluationPointChartViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RmaxLigandDecayChartViewModel"/> class.
        /// </summary>
        public RmaxLigandDecayChartViewModel(ChartSettingsViewModel chartSettings, ChartCaptionViewModel captionViewModel, ISelectionModel selectionModel, IChartMenuCreator menuCreator, Func<IChartPoint, object> chartPointToSelectionPointConverter)
            : base(chartSettings, captionViewModel, selectionModel, menuCreator, chartPointToSelectionPointConverter)
        {
        }
    }
}
