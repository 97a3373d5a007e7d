/*
 * Wraps a kinetic curve group for image export. Every header, status and parameter property
 * forwards to the wrapped KineticCurveGroupViewModel, which is also passed to the ImageViewModel
 * base together with the chart size and export flag. Only GroupName differs: it can be prefixed
 * with a group-number title.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class KineticImageViewModel : ImageViewModel, IDetailedThumbnailViewModel
    {
        private readonly KineticCurveGroupViewModel _kineticCurveGroupViewModel;
        private readonly int? _groupNumber;

        //Headers
        public string Run
        {
            get { return _kineticCurveGroupViewModel.Run; }
        }

        public string Ligand
        {
            get
            {
                return _kineticCurveGroupViewModel.Ligand;
            }
        }

        public string Sample
        {
            get
            {
                return _kineticCurveGroupViewModel.Sample;
            }
        }

        public string Curve
        {
            get
            {
                return _kineticCurveGroupViewModel.Curve;
            }
        }

        public string Temperature
        {
            get
            {
                return _kineticCurveGroupViewModel.Temperature;
            }
        }

        public ResultStatusType ResultStatus
        {
            get
            {
                return _kineticCurveGroupViewModel.ResultStatus;
            }
        }

        /// <summary>
        /// Returns the group's own collections rather than copies, so refills by
        /// UpdateParameterDetails appear here as well.
        /// </summary>
        public ObservableCollection<IParameterDetail> Parameters
        {
            get { return _kineticCurveGroupViewModel.Parameters; }
        }

        public ObservableCollection<IParameterDetail> Parameters2
        {
            get { return _kineticCurveGroupViewModel.Parameters2; }
        }

        /// <summary>
        /// With group number 4 the name becomes "Group 4\n" followed by the group's own name.
        /// Without a number, the group name is returned unchanged.
        /// </summary>
        public override string GroupName
        {
            get { return this.GroupTitle + _kineticCurveGroupViewModel.GroupName; }
        }

        private string GroupTitle
        {
            get
            {
                if (!_groupNumber.HasValue)
                {
                    return string.Empty;
                }

                return string.Format(CultureInfo.CurrentCulture, "Group {0}\n", _groupNumber.Value);
            }
        }

        /// <summary>
        /// groupNumber may be null, which leaves out the title.
        /// </summary>
        public KineticImageViewModel(KineticCurveGroupViewModel viewModel, ThumbnailChartSize chartSize, bool showInExport, int? groupNumber)
            : base(viewModel, chartSize, showInExport)
        {
            _kineticCurveGroupViewModel = viewModel;
            _groupNumber = groupNumber;
        }
    }
}
