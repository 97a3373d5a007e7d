/*
 * Turns the plot axis view model into the export AxisSettings DTO. GetAxisSettings fills the X
 * axis from the bottom axis view model and the Y axis from the left one. It adds a right Y axis
 * only when the right-axis flag is true. Each axis first gets its AxisType from
 * MapAxisSourceToAxisType, and then only the fields its source needs. An unhandled source throws
 * ArgumentOutOfRangeException, so a new AxisSource value needs a case in each switch as well as in
 * the mapping method.
 */
using System;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using AxisType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.AxisType;
using DistributionOrder = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.DistributionOrder;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceAxisSettingsHelper
    {
        /// <summary>
        /// Builds a new AxisSettings on every call. Only the fields that belong to each axis's
        /// source are assigned; for example, a TableColumn X axis sets Variable and leaves
        /// ReportPoint, ResponseType and DistributionOrder unassigned.
        /// </summary>
        public static AxisSettings GetAxisSettings(AxisSettingsViewModel axisSettingsViewModel)
        {
            var axisSettings = new AxisSettings
            {
                XAxis = new XAxisSetting(),
                YAxis = new YAxisSetting()
            };

            axisSettings.XAxis.AxisType =
                MapAxisSourceToAxisType(axisSettingsViewModel.BottomAxisViewModel.AxisSource).ToEnumData();
            switch (axisSettingsViewModel.BottomAxisViewModel.AxisSource)
            {
                // A report-point axis exports the selected report point's Name and the selected
                // response type, converted with MapByName into AxisResponseType and then wrapped
                // by ToEnumData.
                case AxisSource.ReportPoint:
                    axisSettings.XAxis.ReportPoint = axisSettingsViewModel.BottomAxisViewModel.ReportPointSelection.SelectedReportPoint.Name;
                    axisSettings.XAxis.ResponseType = axisSettingsViewModel.BottomAxisViewModel.SelectedResponseType.MapByName<AxisResponseType>().ToEnumData();
                    break;
                // The exported Variable is the Name of the column view model whose Column equals
                // SelectedColumn. First throws InvalidOperationException if no entry in
                // ColumnViewModels matches.
                case AxisSource.TableColumn:
                    axisSettings.XAxis.Variable = axisSettingsViewModel.BottomAxisViewModel.ColumnViewModels
                        .First(c => c.Column.Equals(axisSettingsViewModel.BottomAxisViewModel.SelectedColumn)).Name;
                    break;
                // Combined is handled on the X axis only, and it exports the selected distribution
                // order instead of a report point or a variable.
                case AxisSource.Combined:
                    axisSettings.XAxis.DistributionOrder =
                        axisSettingsViewModel.BottomAxisViewModel.SelectedDistribution.MapByName<DistributionOrder>().ToEnumData();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The left axis has no Combined case. MapAxisSourceToAxisType still maps Combined to
            // Distributed, but the switch below then throws ArgumentOutOfRangeException.
            axisSettings.YAxis.AxisType = MapAxisSourceToAxisType(axisSettingsViewModel.LeftAxisViewModel.AxisSource).ToEnumData(); 
            switch (axisSettingsViewModel.LeftAxisViewModel.AxisSource)
            {
                case AxisSource.ReportPoint:
                    axisSettings.YAxis.ReportPoint = axisSettingsViewModel.LeftAxisViewModel.ReportPointSelection.SelectedReportPoint.Name;
                    axisSettings.YAxis.ResponseType = axisSettingsViewModel.LeftAxisViewModel.SelectedResponseType.MapByName<AxisResponseType>().ToEnumData();
                    break;
                case AxisSource.TableColumn:
                    axisSettings.YAxis.Variable = axisSettingsViewModel.LeftAxisViewModel.ColumnViewModels
                        .First(c => c.Column.Equals(axisSettingsViewModel.LeftAxisViewModel.SelectedColumn)).Name;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Comparing with true means a false or a null flag both skip this branch, leaving
            // RightYAxis unassigned. RightAxisViewModel is read only inside this branch.
            if(axisSettingsViewModel.PlotRightYaxisColumn == true)
            {
                axisSettings.RightYAxis= new YAxisSetting();
                axisSettings.RightYAxis.AxisType = MapAxisSourceToAxisType(axisSettingsViewModel.RightAxisViewModel.AxisSource).ToEnumData();
                switch (axisSettingsViewModel.RightAxisViewModel.AxisSource)
                {
                    case AxisSource.ReportPoint:
                        axisSettings.RightYAxis.ReportPoint = axisSettingsViewModel.RightAxisViewModel.ReportPointSelection.SelectedReportPoint.Name;
                        axisSettings.RightYAxis.ResponseType = axisSettingsViewModel.RightAxisViewModel.SelectedResponseType.MapByName<AxisResponseType>().ToEnumData();
                        break;
                    case AxisSource.TableColumn:
                        axisSettings.RightYAxis.Variable = axisSettingsViewModel.RightAxisViewModel.ColumnViewModels
                            .First(c => c.Column.Equals(axisSettingsViewModel.RightAxisViewModel.SelectedColumn)).Name;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return axisSettings;
        }

        /// <summary>
        /// Maps the view model's axis source to the DTO AxisType: ReportPoint to ReportPoint,
        /// TableColumn to Variable, and Combined to Distributed.
        /// </summary>
        private static AxisType MapAxisSourceToAxisType(AxisSource axisSource)
        {
            switch (axisSource)
            {
                case AxisSource.ReportPoint:
                    return AxisType.ReportPoint;
                case AxisSource.TableColumn:
                    return AxisType.Variable;
                case AxisSource.Combined:
                    return AxisType.Distributed;
                default:
                    throw new ArgumentOutOfRangeException(nameof(axisSource), axisSource, "Unhandled enum value.");
            }
        }
    }
}
