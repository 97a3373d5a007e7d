/*
 * Exports an epitope binning evaluation item to a spreadsheet worksheet, with one block per
 * selected curve group and the blocks placed side by side. ExportEvaluation saves the current
 * curve selection, group selection flags and legend location. It then switches the view models
 * into an export display mode, runs the export, and restores the view state in a finally block.
 * For each group, ExportGroup points the result mapper and curve selection at that group, then
 * writes a name header, optional chart images and a data table below one another. It then sizes
 * the columns the block used and moves the anchor right to the next block, back on the same start
 * row. The row and column anchors inherited from the base class are the shared state that
 * positions every cell, image and table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Column;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <summary>
    /// Export service for epitope binning items; each private step reads and advances the base
    /// class's current row and column anchors, so the steps must run in the order ExportGroup calls
    /// them.
    /// </summary>
    internal class EvaluationExportServiceEpitopeBinning : EvaluationExportServiceEvaluationItemBase
    {
        /// <summary>
        /// Width applied to every column a group block spans; it is also the unit for converting
        /// image pixel widths into column counts.
        /// </summary>
        private const           int    ColumnWidthInCharacters = 15;
        /// <summary>
        /// One empty column left after each group block so neighbouring groups do not touch.
        /// </summary>
        private const           int    GroupColumnSpacing      = 1;
        /// <summary>
        /// Pixel width of one column, computed once; it places images at the anchor column and
        /// converts image widths back into columns.
        /// </summary>
        private static readonly double ColumnWidthInPixels     = ColumnWidthCalculator.CalculateColumnWidthInPixels(ColumnWidthInCharacters);

        /// <summary>
        /// Base image height per export size; it is also the lower bound for the chart heights
        /// through the Math.Max in ExportImages.
        /// </summary>
        private static readonly IReadOnlyDictionary<ExportImageSize, int> ImageHeightMap = new Dictionary<ExportImageSize, int>
        {
            { ExportImageSize.Small, 400 },
            { ExportImageSize.Medium, 500 },
            { ExportImageSize.Large, 600 },
        };

        /// <summary>
        /// Heat map cell size in pixels per export size. A size missing from this map or the one
        /// above makes the indexer throw KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<ExportImageSize, int> HeatMapCellSizeMap = new Dictionary<ExportImageSize, int>
        {
            { ExportImageSize.Small, 25 },
            { ExportImageSize.Medium, 30 },
            { ExportImageSize.Large, 35 },
        };

        /// <summary>
        /// Switches the result mapper and curve selection to each group in turn, and restores them
        /// after the export.
        /// </summary>
        private readonly IEpitopeBinningResultUpdater _resultUpdater;

        public EvaluationExportServiceEpitopeBinning(
            IEvaluationExportImageCreator evaluationExportImageCreator,
            IEpitopeBinningResultUpdater resultUpdater      ) : base( evaluationExportImageCreator )
        {
            _resultUpdater  = resultUpdater;
        }

        public void ExportEvaluation(
            string                           itemName,
            EvaluationExportGxPMode          exportGxPMode,
            EvaluationExportEpitopeBinningModel exportSettings,
            EpitopeBinningViewModel          viewModel,
            SpreadsheetWorkbook              workbook       )
        {
            var binChartViewModel = viewModel.DashboardBinChartViewModel.BinChartViewModel;
            var heatMapViewModel  = viewModel.DashboardHeatMapViewModel.HeatMapViewModel;
            
            // The selection, group flags and legend location are captured before any change so the
            // finally block can put them back.
            var stashedSelectedCurves = _resultUpdater.GetSelectedCurves( viewModel.Model.Selection );
            var stashedGroupSelections = viewModel.Model.GroupingModel.CurveGroups.Select( c => c.IsSelected ).ToList();
            var stashedLegendLocation = viewModel.Model.BinChartModel.LegendPlacementLocation;

            try
            {
                // Export display mode: global marker assignment, legend on the left, selection
                // highlighting and cell text hidden, cell marks shown.
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                viewModel.Model.BinChartModel.LegendPlacementLocation = LegendPlacementLocation.Left;
                binChartViewModel.IsSelectionVisible = false;
                heatMapViewModel.ShowCellText = false;
                heatMapViewModel.ShowSelection = false;
                heatMapViewModel.ShowCellMark = true;
                heatMapViewModel.ShowSelectSelfVsSelf = false;
                ExportEvaluationPrivate( itemName, exportGxPMode, exportSettings, viewModel, workbook );
            }
            finally
            {
                // Apart from the legend location, the display flags are set to fixed values here
                // rather than to the values they held before the call.
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment= false;
                viewModel.Model.BinChartModel.LegendPlacementLocation = stashedLegendLocation;
                binChartViewModel.IsSelectionVisible = true;
                heatMapViewModel.ShowCellText = true;
                heatMapViewModel.ShowSelection = true;
                heatMapViewModel.ShowCellMark = true;
                heatMapViewModel.ShowSelectSelfVsSelf = true;
                
                // Group flags are restored by position, so this relies on CurveGroups keeping the
                // same order and count it had when the flags were stashed.
                for( int i = 0; i < stashedGroupSelections.Count; i++ )
                {
                    viewModel.Model.GroupingModel.CurveGroups.ElementAt( i ).IsSelected = stashedGroupSelections[i];
                }
                // The saved curve selection is restored first, then the result mapper is rebuilt
                // without a group argument.
                _resultUpdater.SetSelectedCurves( viewModel.Model.Selection, stashedSelectedCurves );
                _resultUpdater.UpdateResultMapper( viewModel.Model.ResultMapper );
            }
        }

        private void ExportEvaluationPrivate(
            string                              itemName,
            EvaluationExportGxPMode             exportGxPMode,
            EvaluationExportEvaluationItemBaseModel exportSettings,
            EpitopeBinningViewModel             viewModel,
            SpreadsheetWorkbook                 workbook       )
        {
            // Adding the worksheet also sets the anchors; the row taken next is where every group
            // block starts.
            var worksheet = AddWorksheet( itemName, viewModel.Model.IsGxPPublishedProcedure, exportGxPMode, workbook );
            var dataStartRow = CurrentRowAnchorIndex;
            // Only groups whose keys are in the export settings are kept, in the order of the
            // thumbnail list.
            var groupModels = GetGroupModels( viewModel, viewModel.Model, exportSettings.SelectedGroupKeys );
            var groupNumber = 0;
            
            foreach( var groupModel in groupModels )
            {
                // The group number is 1-based, so the header of the first of three groups reads
                // "Group 1(3)".
                groupNumber++;
                ExportGroup( exportSettings, viewModel, groupModel, groupNumber, groupModels.Count, dataStartRow, worksheet );
            }
        }

        private void ExportGroup(
            EvaluationExportEvaluationItemBaseModel exportSettings,
            EpitopeBinningViewModel viewModel,
            CurveGroupModel             groupModel,
            int                         groupNumber,
            int                         groupModelsCount, 
            int                         startRowAnchorIndex,
            SpreadsheetWorksheet        worksheet )
        {
            // The mapper and selection are switched to this group before the images are rendered,
            // so the charts show only this group's curves.
            _resultUpdater.UpdateResultMapper( viewModel.Model.ResultMapper, groupModel );
            groupModel.IsSelected = true;
            _resultUpdater.SetSelectedCurves( viewModel.Model.Selection, groupModel.AllCurves.ToList() );

            AddGroupNameToSpreadsheet( worksheet, groupNumber, groupModelsCount, groupModel.GroupKey );
            var maxImageColumn = ExportImages( exportSettings, viewModel, worksheet );
            var maxTableColumn = AddTableToWorksheet( exportSettings, worksheet, viewModel, groupModel );
            // The group is deselected once its images and table are written; the next group
            // selects itself in turn.
            groupModel.IsSelected = false;
            
            // Example: anchor column 0, images spanning 12 columns and a 8-column table give max
            // 12 and end column 0 + 12 + 1 = 13. Columns 0 to 12 get width 15, and the next group
            // starts at column 13.
            var maxColumnIndex = Math.Max( maxImageColumn, maxTableColumn );
            var endColumnIndex = CurrentColumnAnchorIndex + maxColumnIndex + GroupColumnSpacing;
            
            for( var columnIndex = CurrentColumnAnchorIndex; columnIndex < endColumnIndex; columnIndex++ )
            {
                worksheet.SetColumnWidth( columnIndex, ColumnWidthInCharacters );
            }
            // The row goes back to the shared start row, which places the groups side by side
            // rather than stacked.
            SetCurrentAnchorIndex( startRowAnchorIndex, endColumnIndex );
        }

        /// <summary>
        /// Returns the number of columns the images span, or 0 when images are excluded so that
        /// only the table width counts.
        /// </summary>
        private int ExportImages( EvaluationExportEvaluationItemBaseModel exportSettings, EpitopeBinningViewModel viewModel, SpreadsheetWorksheet worksheet )
        {
            if( !exportSettings.ImagesIncluded ) return 0;
            
            var imageHeight = ImageHeightMap[exportSettings.ImageSize];
            var cellSize = HeatMapCellSizeMap[exportSettings.ImageSize];
            var topTableAxis = viewModel.DashboardHeatMapViewModel.HeatMapViewModel.TopTableAxis;
            var leftTableAxis = viewModel.DashboardHeatMapViewModel.HeatMapViewModel.LeftTableAxis;
            // The estimator is called twice with the axes swapped: top axis first for the width,
            // left axis first for the height.
            var heatMapWith = (int)HeatMapSizeEstimator.GetProposedHeatMapSizeForAxis( topTableAxis, leftTableAxis, cellSize, imageHeight );
            var heatMapHeight = (int)HeatMapSizeEstimator.GetProposedHeatMapSizeForAxis( leftTableAxis, topTableAxis, cellSize, imageHeight );
            // Example at Medium size: image height 500 and a heat map height of 620 give 620. The
            // first chart is then 3 * 620 / 2 = 930 px wide, with integer division, so 501 would
            // give 751. The third chart is square at 620.
            var maxHeatMapDimen = Math.Max( imageHeight, heatMapHeight );
            var sensorWith = maxHeatMapDimen;
            var binChartWith = 3 * maxHeatMapDimen / 2;
            
            var imageStreams = new List<System.IO.MemoryStream>
                               {
                                   CreateImage( new EvaluationExportSensorgramChartViewModel( viewModel.DashboardSensorgramsViewModel.SensorgramChartViewModel ), binChartWith, maxHeatMapDimen ),
                                   CreateImage( new EvaluationExportHeatMapViewModel( viewModel.DashboardHeatMapViewModel.HeatMapViewModel ), heatMapWith, heatMapHeight ),
                                   CreateImage( new EvaluationExportBinChartViewModel( viewModel.DashboardBinChartViewModel.BinChartViewModel ), sensorWith, maxHeatMapDimen )
                               };
            // A legend image is added only while the bin chart's tag layer is visible, and it is
            // created without explicit size arguments.
            if( viewModel.DashboardBinChartViewModel.BinChartViewModel.IsTagLayerVisible )
            {
                imageStreams.Add( CreateImage( new ExportLegendViewModel
                                               {
                                                   Title = viewModel.DashboardBinChartViewModel.BinChartViewModel.Legend.Title,
                                                   LegendItems = viewModel.DashboardBinChartViewModel.BinChartViewModel.Legend.LegendItems.ToList()
                                               } ) );
            }
            return AddImagesToSpreadsheet( worksheet, imageStreams );
        }

        private void AddGroupNameToSpreadsheet( SpreadsheetWorksheet worksheet, int groupNumber, int groupCount, string groupKey )
        {
            // The group number and count go in the anchor column and the group key in the column
            // to its right.
            worksheet.InsertCell( CurrentRowAnchorIndex, CurrentColumnAnchorIndex, $"Group {groupNumber}({groupCount})", true );
            worksheet.InsertCell( CurrentRowAnchorIndex, 1 + CurrentColumnAnchorIndex, groupKey, true );
            // Advancing two rows leaves one blank row between the header and the images.
            AddCurrentAnchorIndex( 2, 0 );
        }

        private static IReadOnlyCollection<CurveGroupModel> GetGroupModels(
            EvaluationItemViewModel                  viewModel,
            EpitopeBinningModel                     model,
            IEnumerable<string>                     selectedGroupKeys )
        {
            // The cast assumes every thumbnail group is a CurveGroupViewModel; any other type
            // throws InvalidCastException. Curve groups absent from the thumbnail list are
            // dropped.
            return SortCurveGroups( model.GroupingModel.CurveGroups.ToList(), viewModel.ThumbnailListViewModel.Groups.Select( g => ((CurveGroupViewModel)g).Group.GroupKey ) )
                  .Where( g => selectedGroupKeys.Contains( g.GroupKey ) )
                  .ToList();
        }

        private int AddImagesToSpreadsheet( SpreadsheetWorksheet worksheet, IReadOnlyCollection<System.IO.MemoryStream> imageStreams )
        {
            // The anchor row and column are turned into pixel offsets, shifted 1 px down and 10 px
            // right, for the image insertion.
            var anchorRowYPixel = SpreadsheetUnitConverter.ConvertRowsToYPixels( CurrentRowAnchorIndex );
            var anchorColumnXPixel = ColumnWidthInPixels * CurrentColumnAnchorIndex;
            var imageCounts = worksheet.InsertImageRows( 1+ anchorRowYPixel, (int)(10 + anchorColumnXPixel), imageStreams.Count, imageStreams );
            
            // One addition row to avoid the tables sticking to the images.
            AddCurrentAnchorIndex( 1 + imageCounts.RowCount, 0 );
            // Rounds up so a partly covered column still counts. For example, with a 110 px
            // column, 1000 px of images gives Ceiling(9.09) = 10 columns.
            return (int)Math.Ceiling( imageCounts.ColumnPixels / ColumnWidthInPixels );
        }

        private int AddTableToWorksheet(
            EvaluationExportEvaluationItemBaseModel   exportSettings,
            SpreadsheetWorksheet                      worksheet,
            EpitopeBinningViewModel                   viewModel,
            ICurveGroupModel                          groupModel       )
        {
            // The column set comes from the export option, and the same sources give both the
            // headers and the cell values, so they stay aligned.
            var curvePointSources = GetCurvePointSources( exportSettings.TableColumnOption, viewModel );

            var table = new SpreadsheetDataTable();
            // Header texts use the concentration unit taken from this group's curves.
            var columns = CreateSpreadsheetColumns( curvePointSources, new EpitopeBinningColumnDisplayNames( EnumDisplayNames.ConcentrationUnitFor( groupModel.AllCurves ) ) );
            table.AddColumns( columns );
            table.AddRows( GetRows( exportSettings, viewModel, curvePointSources, groupModel ) );
            // The table goes at the current anchor, which lies below the images when they were
            // written.
            worksheet.AppendTable( CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table );
            return table.Columns.Count;
        }

        private static IEnumerable<CurveGroupModel> SortCurveGroups( IReadOnlyCollection<CurveGroupModel> curveGroupModels, IEnumerable<string> groupKeysInSortOrder )
        {
            // First throws InvalidOperationException when a key has no matching group. The
            // comparison is ordinal, so case differences do not match, and a repeated key yields
            // the same group twice.
            return groupKeysInSortOrder.Select( groupKey => curveGroupModels.First( s => string.Equals( s.GroupKey, groupKey, StringComparison.Ordinal ) ) ).ToList();
        }
        
        private static IReadOnlyCollection<ICurvePointSource> GetCurvePointSources( ExportTableColumnOption tableColumnOption, EpitopeBinningViewModel viewModel )
        {
            // CurrentlyDisplayed takes the model's current columns; any other option takes every
            // column of the dashboard table.
            if( tableColumnOption == ExportTableColumnOption.CurrentlyDisplayed )
            {
                return  viewModel.Model.TableModel.CurrentColumns.Select( c => c.Source ).ToList();
            }
            return viewModel.DashboardTableViewModel.Table.AllColumnViewModels.Select( c => c.Model.Source ).ToList();
        }
        
        private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(
            IEnumerable<ICurvePointSource>    curvePointSources,
            ICurvePointSourceDisplayNames     displayNames )
        {
            return curvePointSources.Select( pointSource => CreateColumn( pointSource, displayNames ) ).ToArray();
        }

        private static SpreadsheetDataColumn CreateColumn( ICurvePointSource curvePointSource, ICurvePointSourceDisplayNames displayNames )
        {
            var dataColumnSettings = ColumnSettingsConverter.ToDataColumnSettings( curvePointSource.ValueFormatType );
            var majorColumnHeading = displayNames.FindMajorColumnHeading( curvePointSource );
            var minorColumnHeading = displayNames.FindMinorColumnHeading( curvePointSource );

            // A custom number format takes precedence; the built-in format is used only when
            // CustomFormat is null.
            return dataColumnSettings.CustomFormat == null
                ? new SpreadsheetDataColumn( dataColumnSettings.DataType, majorColumnHeading, minorColumnHeading, dataColumnSettings.BuiltInFormat )
                : new SpreadsheetDataColumn( dataColumnSettings.DataType, majorColumnHeading, minorColumnHeading, dataColumnSettings.CustomFormat );
        }

        /// <summary>
        /// Lazy iterator that yields one value array per curve, in column order; it runs when the
        /// table consumes the rows.
        /// </summary>
        private static IEnumerable<object[]> GetRows(
            EvaluationExportEvaluationItemBaseModel         exportSettings,
            EpitopeBinningViewModel          viewModel,
            IReadOnlyCollection<ICurvePointSource>    curvePointSources, ICurveGroupModel groupModel  )
        {
            var markerProvider = new MarkerProvider( viewModel.Model.MarkerModel );
            foreach( var curveModel in SortCurves( groupModel.AllCurves, viewModel ) )
            {
                // Curves the marker model excludes are skipped unless the settings ask for
                // excluded data.
                if( exportSettings.IncludeExcludedData || markerProvider.Included( curveModel ) )
                {
                    var valueList = new List<object>();
                    foreach( var curvePointSource in curvePointSources )
                    {
                        try
                        {
                            object cellValue = curvePointSource.ValueFor( curveModel );
                            if( curvePointSource is InjectVariableSource )
                            {
                                // Inject variable values are passed through a converter, which
                                // requires them to implement IComparable or the cast throws.
                                cellValue = InjectColumnValueConverter.ConvertToColumnValue( (IComparable)cellValue );
                            }
                            valueList.Add( cellValue );
                        }
                        catch( Exception exception )
                        {
                            // A failing source fills only its own cell with the spreadsheet error
                            // value and logs the exception; the rest of the row is still built.
                            valueList.Add( SpreadsheetError.Value );
                            ExceptionManager.Instance.LogException( exception );
                        }
                    }
                    yield return valueList.ToArray();
                }
            }
        }

        private static IEnumerable<ICurveModel> SortCurves( IEnumerable<ICurveModel> curves, EpitopeBinningViewModel viewModel )
        {
            // Apply the table sorting to the curves so as export results match the ordering in the UI
            var comparer = new ComparerWrapper<EpitopeBinningRowViewModel>( viewModel.DashboardTableViewModel.Table.TableColumnSorters );
            // Curves are wrapped as row view models so the table's sorters can compare them.
            // OrderBy is stable, so curves that compare equal keep their order within the group.
            return curves.Select( p => new EpitopeBinningRowViewModel( p ) ).OrderBy( c => c, comparer ).Select( r => r.Curve );
        }
    }
}
