/*
 * Exports the model's selected groups as named curves and points through a single text converter
 * that uses the current culture. Each Add method reads the selected groups from the model, filters
 * them, and appends curves or points to the converter. The converter keeps everything added, so
 * the Add calls must come before ExportTo writes it all to a stream. The normalization mode is
 * read from the model again on every access, so curves and points use whatever mode the model
 * reports at that moment.
 */
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Export.CurveExport;
using Solrato.Platform20.Common.Annotations;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models {
  internal class ConcentrationDataExport {
    private readonly ConcentrationModel _model;

    /// <summary>
    /// The model itself is the callback, so the normalization mode always comes from the same model
    /// that supplies the groups.
    /// </summary>
    private IChannelNormalizationModeCallback ChannelNormalizationModeCallback {
      get { return _model; }
    }

    private ChannelNormalizationMode ChannelNormalizationMode {
      get { return ChannelNormalizationModeCallback.BestChannelNormalizationMode; }
    }

    private readonly CurveToTextConverter _exporter =
      new CurveToTextConverter( System.Globalization.CultureInfo.CurrentCulture );

    public ConcentrationDataExport( [NotNull] ConcentrationModel model ) {
      _model = model;
    }

    /// <summary>
    /// Exports only curves whose fit succeeded. Each curve's x range comes from the expected
    /// concentrations of its included points. For example, the values 2, 5 and 10 give a range from
    /// 2 to 10. A curve with no expected concentrations is skipped.
    /// </summary>
    public void AddCalibrationCurves( bool logarithmic ) {
      var calibrationCurves =
        from calibrationCurve in _model.SelectedGroups.SelectMany( g => g.CalibrationCurves )
        where calibrationCurve.IsFitSuccessful( ChannelNormalizationMode )
        where calibrationCurve.IsFitSuccessful( ChannelNormalizationMode )
        select calibrationCurve;

      foreach ( var c in calibrationCurves ) {
        var xValues = c.IncludedCalibrationPoints
                       .Where( p => p.ExpectedConcentration.HasValue )
                       .Select( p => p.ExpectedConcentration.Value )
                       .ToList();

        if ( xValues.Any() ) {
          AddCalibrationCurve(
            "Calibration_curve_" + c.Number,
            c,
            xValues.Min(),
            xValues.Max(),
            logarithmic );
        }
      }
    }

    /// <summary>
    /// Trend curves span their cumulative cycle range. They are numbered 1, 2, 3 in the order they
    /// pass the filter, so skipped trends leave no gaps in the numbering.
    /// </summary>
    public void AddTrendCurves( bool logarithmic ) {
      var trendCurveIndex = 1;

      var trendCurve =
        from trendCurve1 in _model.SelectedGroups.SelectMany( g => g.CalibrationTrends )
        where trendCurve1.IncludedCalibrationPoints.Any()
        where trendCurve1.IsFitSuccessful
        select trendCurve1;

      foreach ( var c in trendCurve ) {
        AddCalibrationCurve(
          "Trend_curve_" + trendCurveIndex++,
          c,
          c.MinCumulativeCycleNumber,
          c.MaxCumulativeCycleNumber,
          logarithmic );
      }
    }

    /// <summary>
    /// Samples the curve at 100 x values between xStart and xEnd, spaced on a log or a linear
    /// scale, and adds the resulting y values as one named curve.
    /// </summary>
    private void AddCalibrationCurve( string curveName,
                                      ICurveCalculator curve,
                                      float xStart,
                                      float xEnd,
                                      bool logarithmic ) {
      var xValues =
        logarithmic
          ? ArrayFactory.CreateLogarithmicArray( xStart, xEnd, 100 )
          : ArrayFactory.CreateLinearArray( xStart, xEnd, 100 );

      var y = curve.Calculate( ChannelNormalizationMode, xValues );

      _exporter.AddCurve( curveName, xValues, y );
    }

    /// <summary>
    /// The index goes up for every point that passes the filter, even when AddPoint drops it for a
    /// null value, so the exported names can skip numbers.
    /// </summary>
    public void AddCalibrationPoints() {
      var calibrationPoints =
        from points in _model.SelectedGroups.SelectMany( g => g.CalibrationCurves ).SelectMany( c => c.IncludedAndExcludedCalibrationPoints )
        where FilterOnExcludeState( points )
        select points;

      var calibrationPointsIndex = 1;
      foreach ( var c in calibrationPoints ) {
        AddPoint( "Calibration_point_" + calibrationPointsIndex++,
                  c.ExpectedConcentration,
                  c.GetMeasuredValue( ChannelNormalizationMode ) );
      }
    }

    public void AddTrendPoints() {
      var trendPoints =
        from point in _model.SelectedGroups.SelectMany( g => g.CalibrationTrends ).SelectMany( c => c.IncludedAndExcludedCalibrationPoints )
        where FilterOnExcludeState( point )
        select point;

      var trendPointsIndex = 1;
      foreach ( var trendPoint in trendPoints ) {
        AddPoint( "Calibration_point_" + trendPointsIndex++,
                  trendPoint.CumulativeCycleNumber,
                  trendPoint.GetMeasuredValue( ChannelNormalizationMode ) );
      }
    }

    /// <summary>
    /// Control points use the cumulative cycle number as x and the calculated concentration as y.
    /// This differs from sample points, which plot the concentration against the measured value.
    /// </summary>
    public void AddControlSamplePoints() {
      var controlSamplePoints =
        from point in _model.SelectedGroups.SelectMany( g => g.IncludedAndExcludedControlSamplePoints )
        where FilterOnExcludeState( point )
        select point;

      var controlSampleIndex = 1;
      foreach ( var c in controlSamplePoints ) {
        AddPoint( "Control_point_" + controlSampleIndex++,
                  c.CumulativeCycleNumber,
                  c.GetCalculatedConcentrationEqualToValue( ChannelNormalizationMode ) );
      }
    }

    public void AddSamplePoints() {
      var samplePoints =
        from point in _model.SelectedGroups.SelectMany( g => g.IncludedAndExcludedSamplePoints )
        where FilterOnExcludeState( point )
        select point;

      var samplePointsIndex = 1;
      foreach ( var c in samplePoints ) {
        AddPoint( "Sample_point_" + samplePointsIndex++,
                  c.GetCalculatedConcentrationEqualToValue( ChannelNormalizationMode ),
                  c.GetMeasuredValue( ChannelNormalizationMode ) );
      }
    }

    /// <summary>
    /// A point passes whenever the GUI shows excluded data; otherwise its Curve.Markers.Included
    /// must be true.
    /// </summary>
    private bool FilterOnExcludeState( PointModel point ) {
      return _model.GuiState.IsExcludedDataShown || point.Curve.Markers.Included;
    }

    /// <summary>
    /// Drops the point silently if either coordinate is null.
    /// </summary>
    private void AddPoint( string name, double? x, double? y ) {
      if ( x != null && y != null ) {
        _exporter.AddPoint( name, x.Value, y.Value );
      }
    }

    public void ExportTo( System.IO.Stream stream ) {
      _exporter.ExportTo( stream );
    }
  }
}
