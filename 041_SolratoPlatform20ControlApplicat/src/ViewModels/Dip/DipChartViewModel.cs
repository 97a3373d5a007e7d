/*
 * A dialog that plots dip curves. The constructor loads the current run's detector reads into the
 * model, builds the context menu, and adds one ad cut limit line placed at the provider's limit.
 * It then enables filtering and draws the curves. The filter view model is created lazily on first
 * access through DipChartCurveFilter, and its IncludedCurvesCountChanged event re-plots the chart.
 * Each plot replaces Curves with a new list and zooms out to show the maximum. Dispose
 * unsubscribes from the filter and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement.ControlChart;
using Solrato.Platform20.Control.ApplicationManagement.Models.Dip;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.Control.ApplicationManagement.Properties;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Dip
{
    public class DipChartViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Null until DipChartCurveFilter is first read, and null again after Dispose.
        /// </summary>
        private DipChartFilterViewModel _dipChartCurveFilter;
        private bool _dipChartCurveFilterIsEnabled;

        private bool _disposed;

        private DipModel DipModel { get; }

        public List<MenuItemViewModel> MenuItems { get; }

        private ILogger Logger { get; }

        /// <summary>
        /// The same instance sits in BoundaryLines and backs ShowAdCutLimit, so toggling the
        /// property shows or hides the drawn line.
        /// </summary>
        private DipBoundaryLine _adCutLimitLine = new DipBoundaryLine();

        public ChartAxisViewModel LeftAxis { get; } = new ChartAxisViewModel(true) {Text = "Reflectance", Unit = "", Visible = true};

        public ChartAxisViewModel BottomAxis { get; } = new ChartAxisViewModel(true) {Text = "Pixel", Unit = "", Visible = true};

        public List<IChartBoundary> BoundaryLines { get; } = new List<IChartBoundary>();

        public List<IChartCurve> Curves { get; private set; }

        public ClipboardActions ChartClipboard { get; } = new ClipboardActions();

        public ChartZooming ChartZooming { get; } = new ChartZooming();

        public DipChartViewModel(DipModel dipModel) : base(Resources.DipChartDialogHeader)
        {
            Logger = LogManager.GetLogger(this);
            DipModel = dipModel;

            // Runs before the filter view model is first created by UpdateDipChartCurves at the
            // end of the constructor.
            DipModel.DetectorReadsFromCurrentRun();

            // The first two entries act on the rendered chart through ChartClipboard. The last two
            // hand the model's export methods to file-saving commands.
            MenuItems = new List<MenuItemViewModel>
            {
                new MenuItemViewModel
                {
                    Header = "Copy Graph",
                    Command = new DelegateCommand(() => { ChartClipboard.CopyToClipboard(); })
                },
                new MenuItemViewModel
                {
                    Header = "Save as...",
                    Command = new DelegateCommand(() => { ChartClipboard.SaveToFile(); })
                },
                new MenuItemViewModel
                {
                    Header = "Export Curves...",
                    Command = new SaveToFileCommand(DipModel.Export)
                },
                new MenuItemViewModel
                {
                    Header = "Export in detector view format...",
                    Command = new SaveToDetectorViewCommand(DipModel.ExportToDetectorViewerFormat)
                },
            };
            
            BoundaryLines.Add(_adCutLimitLine);
            _adCutLimitLine.Position = dipModel.DetectorReadProvider.GetDetectionAdCutLimit();
            _adCutLimitLine.Visible = true;
            // Must be set before the call below. While it is false, UpdateDipChartCurves does
            // nothing and Curves stays null.
            DipChartCurveFilterIsEnabled = true;
            // This first update also creates the filter view model through the getter and
            // subscribes to its count changes.
            UpdateDipChartCurves(true);
        }

        private void CreateCurvesInChart(List<DipCurveViewModel> dips)
        {
            // A new list is assigned and announced each time, so the chart rebinds to the whole
            // set instead of tracking individual items.
            Curves = dips.ConvertAll(d => (IChartCurve)d);
            RaisePropertyChanged(() => Curves);

            // Zooms out after every update, so any user zoom is reset whenever the filter changes.
            ChartZooming.ZoomOutToShowMax();
        }

        public DipChartFilterViewModel DipChartCurveFilter
        {
            get
            {
                if (_dipChartCurveFilter != null)
                    return _dipChartCurveFilter;

                // Built from DipModel.Filter. The handler is attached once, here, at creation.
                _dipChartCurveFilter = new DipChartFilterViewModel(DipModel.Filter);
                _dipChartCurveFilter.IncludedCurvesCountChanged += IncludedDipCurvesCountChangedHandler;

                return _dipChartCurveFilter;
            }
        }

        public bool ShowAdCutLimit
        {
            // The line raises its own Visible change, and this property raises ShowAdCutLimit, so
            // both bindings refresh.
            get { return _adCutLimitLine.Visible; }
            set
            {
                _adCutLimitLine.Visible = value;
                RaisePropertyChanged(() => ShowAdCutLimit);
            }
        }

        private void IncludedDipCurvesCountChangedHandler(object sender, EventArgs e)
        {
            IncludedDipCurvesChanged();
        }

        private void IncludedDipCurvesChanged()
        {
            Logger.Debug("IncludedDipCurvesChanged");
            UpdateDipChartCurves(true);
        }

        public bool DipChartCurveFilterIsEnabled
        {
            get { return _dipChartCurveFilterIsEnabled; }
            set
            {
                // Skips the notification when the value is unchanged.
                if (_dipChartCurveFilterIsEnabled == value) 
                    return;
                
                _dipChartCurveFilterIsEnabled = value;
                RaisePropertyChanged(() => DipChartCurveFilterIsEnabled);
            }
        }

        public void UpdateDipChartCurves(bool updateCurves)
        {
            Logger.Debug("UpdateDipChartCurves :" + updateCurves);

            // When filtering is disabled, Curves keeps its previous list. Reading
            // DipChartCurveFilter here creates the filter if it does not yet exist.
            if (DipChartCurveFilterIsEnabled && DipChartCurveFilter.FilteredCurves != null)
            {
                // Copies the read-only collection into a List so that CreateCurvesInChart can use
                // ConvertAll.
                List<DipCurveViewModel> dips = DipChartCurveFilter.FilteredCurves.ToList();
                CreateCurvesInChart(dips);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_dipChartCurveFilter != null)
                    {
                        // Unsubscribes before disposing so a late count change cannot trigger a
                        // re-plot.
                        _dipChartCurveFilter.IncludedCurvesCountChanged -=
                            IncludedDipCurvesCountChangedHandler;
                        _dipChartCurveFilter.Dispose();
                        _dipChartCurveFilter = null;
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
