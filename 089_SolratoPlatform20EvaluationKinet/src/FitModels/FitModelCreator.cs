/*
 * Clones default fit settings by identifier and turns settings into affinity or kinetics fit
 * models, and also holds the affinity fit model itself. FitModelCreator keeps the template
 * settings it was given, sets the grouping mode on each clone and, for Parallel kinetics, makes
 * FitLocal the selected and first fit option of every Rmax parameter. CreateFitModel chooses the
 * model class from FitPurpose. FitModelAffinity first checks the series and seeds its results from
 * the template start values, then builds a FitHandler over one curve of included concentration
 * against response. It also produces x/y arrays for drawing the fitted curve and can rewrite a
 * constant Rmax from the sample's molecular weight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
  /// <summary>
  /// Factory to create FitModel
  /// </summary>
  /// <remarks>NOTE: stateless!</remarks>
  public class FitModelCreator
  {
    #region Fields

    /// <summary>
    /// Template settings; CreateFitSettingsEntity edits the object returned by Clone, not the
    /// stored entry itself.
    /// </summary>
    private readonly IEnumerable<FitSettingsEntity> _defaultFitModelSettings;
    /// <summary>
    /// Captured once in the constructor, in the order of the template sequence, and
    /// DefaultFitModelSettings yields its clones in this order.
    /// </summary>
    private readonly ReadOnlyCollection<string> _defaultFitModelIdentifiers;

    #endregion Fields

    #region Constructors

    public FitModelCreator(IEnumerable<FitSettingsEntity> defaultFitModelSettings)
    {
      _defaultFitModelSettings = defaultFitModelSettings;
      _defaultFitModelIdentifiers = _defaultFitModelSettings.Select(e => e.Identifier).ToList().AsReadOnly();
    }

    #endregion Constructors

    #region Methods

    protected ReadOnlyCollection<string> DefaultFitModelIdentifiers()
    {
      return _defaultFitModelIdentifiers;
    }

    /// <summary>
    /// Select is deferred, so each enumeration of the result creates a fresh set of clones rather
    /// than reusing earlier ones.
    /// </summary>
    public IEnumerable<FitSettingsEntity> DefaultFitModelSettings(KineticGroupingMode groupingMode)
    {
      // ReSharper disable once ConvertClosureToMethodGroup
      return DefaultFitModelIdentifiers().Select(n => CreateFitSettingsEntity(groupingMode, n));
    }

    /// <exception cref="ArgumentNullException"></exception>
    public FitSettingsEntity CreateFitSettingsEntity(KineticGroupingMode groupingMode, string fitModelIdentifier)
    {
      // Single throws InvalidOperationException when no template, or more than one, has exactly
      // this identifier (ordinal, case-sensitive).
      var fitSettingsEntity = CreateFitSettingsCloneForFitModel(fitModelIdentifier);
      // Business and DAL enums are matched by member name, not by numeric value.
      fitSettingsEntity.GroupingMode = EnumConverter.MapByName<KineticGroupingModeDal>(groupingMode);

      // Has to run after the grouping mode is assigned, because its check reads GroupingMode.
      FitRmaxLocallyAsDefaultForParallelKinetics(fitSettingsEntity);

      return fitSettingsEntity;
    }

    private static void FitRmaxLocallyAsDefaultForParallelKinetics(FitSettingsEntity entity)
    {
      // Only kinetics settings grouped as Parallel get Rmax fitted locally by default; every other
      // combination keeps the defaults from the template.
      if (entity.GroupingMode != KineticGroupingModeDal.Parallel || entity.FitPurpose != FitPurposeDal.Kinetics)
      {
        return;
      }

      // The prefix test ignores case, so names such as "Rmax", "rmax1" or "RMAXa" all qualify.
      var rmaxTemplateParameters = entity.TemplateParameters.Items.Where(t => t.Name.StartsWith("Rmax", StringComparison.OrdinalIgnoreCase));
      foreach (var rmaxParameter in rmaxTemplateParameters)
      {
        FitRmaxLocallyAsDefault(rmaxParameter);
      }
    }

    private static void FitRmaxLocallyAsDefault(TemplateParameterItemEntity rmaxParameter)
    {
      var fitOptions = rmaxParameter.FitOptions.Fit;
      var startValues = rmaxParameter.FitOptions.StartValue;
      // Fit options and start values are parallel lists, so the same index selects an option and
      // its start value.
      var index = fitOptions.IndexOf(ParameterFitDal.FitLocal);
      // Parameters that offer no FitLocal option keep their current fit mode and ordering.
      if (index < 0)
      {
        return;
      }

      // Makes the FitLocal option the selected fit mode for this Rmax parameter; the option and its
      // start value are then both moved to position 0 so the two lists stay aligned by index.
      rmaxParameter.Fit = fitOptions[index];
      fitOptions.RemoveAt(index);
      fitOptions.Insert(0, rmaxParameter.Fit);

      // Example: options [A, FitLocal, B] with start values [s0, s1, s2] give index 1; afterwards
      // the lists are [FitLocal, A, B] and [s1, s0, s2], and StartValueExpression is s1.
      rmaxParameter.StartValueExpression = startValues[index];
      startValues.RemoveAt(index);
      startValues.Insert(0, rmaxParameter.StartValueExpression);
    }

    private FitSettingsEntity CreateFitSettingsCloneForFitModel(string fitModelIdentifier)
    {
      return _defaultFitModelSettings.Single(m => String.Equals(m.Identifier, fitModelIdentifier, StringComparison.Ordinal)).Clone();
    }

    public static FitModel CreateFitModel(SeriesModel series, FitSettingsEntity settingsEntity)
    {
      if (settingsEntity is null)
      {
        throw new ArgumentNullException(nameof(settingsEntity));
      }

      // A settings-only call starts from default results, so the model has no earlier fitted
      // values.
      var entity = new FitEntity { Settings = settingsEntity, Results = FitResultsModel.CreateDefaultEntity() };
      return CreateFitModel(series, entity);
    }

    public static FitModel CreateFitModel(SeriesModel series, FitEntity entity)
    {
      if (entity is null)
      {
        throw new ArgumentNullException(nameof(entity));
      }

      // Any FitPurpose other than Affinity or Kinetics is rejected with ArgumentException.
      switch (entity.Settings.FitPurpose)
      {
        case FitPurposeDal.Affinity:
          return new FitModelAffinity(series, entity);
        case FitPurposeDal.Kinetics:
          return new FitModelKinetics(series, entity);
        default:
          throw new ArgumentException("Model not found for entity.", nameof(entity));
      }
    }

    #endregion Methods
  }

  public class FitModelAffinity : FitModel
  {
    #region Fields

    /// <summary>
    /// Serves both as the extrapolation factor and as the number of points CreateXArray generates.
    /// </summary>
    private const int ExtrapolateFactor = 100;

    #endregion Fields

    #region Constructors

    public FitModelAffinity(SeriesModel series, FitEntity entity) : base(series, entity)
    {
    }

    #endregion Constructors

    #region Methods

    private FitModelMessage Prepare()
    {
      // Verification comes first; result parameters are only reinitialized when the series passes.
      var message = VerifySeries();
      if (message != FitModelMessage.None)
      {
        return message;
      }

      InitParameters();
      return FitModelMessage.None;
    }

    private FitModelMessage VerifySeries()
    {
      // With no included curves no message is raised here; BeginFit reports that case later as
      // NoCurvesIncluded.
      var hasIncludedSampleCurves = Series.SampleCurves.Any(c => c.Markers.Included);
      if (!hasIncludedSampleCurves)
      {
        return FitModelMessage.None;
      }

      // Only distinct concentrations count. Example: included concentrations 1, 1, 2, 4 give three
      // distinct values and pass, while 1, 2, 2 give two and return ThreeConcentrationsRequired.
      var concentrations = SampleCurveCollection.CreateAffinityPointCollection(Series.SampleCurves).CreateIncludedMolarConcentrationArray().Distinct().ToList();
      if (Series.MaxNoInjections > 1 && concentrations.Count == 0)
      {
        return FitModelMessage.None;
      }

      if (concentrations.Count < 3)
      {
        return FitModelMessage.ThreeConcentrationsRequired;
      }

      return FitModelMessage.None;
    }

    #region FitModel override

    public override Boolean HasSameValueForAllCurves(TemplateParameterItem templateParameter)
    {
      // Affinity results hold a single value per parameter, so only global or constant parameters
      // count as shared across curves.
      return (templateParameter.IsGlobal || templateParameter.IsConstant);
    }

    public override FittedParameterItem GetGlobalParameter(KinCurveModel curve, TemplateParameterItem parameter)
    {
      if (parameter is null)
      {
        throw new ArgumentNullException(nameof(parameter));
      }

      // InitParameters stores affinity results under the empty curve key, so this lookup depends
      // only on the parameter name.
      return Results.GetParameter(String.Empty, parameter.Name);
    }

    #endregion FitModel override

    public override FitHandler BeginFit()
    {
      var message = Prepare();
      if (message != FitModelMessage.None)
      {
        return FitHandler.CreateMessage(message);
      }

      // A negative iteration limit returns a handler carrying no message, and no fit is set up.
      if (Settings.MaxNoIterations < 0)
      {
        return FitHandler.CreateMessage(FitModelMessage.None);
      }

      if (Series.TotalNoIncludedCurves == 0)
      {
        return FitHandler.CreateMessage(FitModelMessage.NoCurvesIncluded);
      }

      var collection = SampleCurveCollection.CreateAffinityPointCollection(Series.SampleCurves);
      if (collection.NoIncludedPoints == 0)
      {
        return FitHandler.CreateMessage(FitModelMessage.NoCurvesIncluded);
      }

      // The iteration count is reset before a new fit is assembled.
      Results.Iterations = 0;

      FitHandler fitHandler = null;
      try
      {
        // Until the handler is returned, any exception makes the finally block dispose it;
        // clearing the local before returning hands ownership to the caller.
        fitHandler = FitHandler.CreateExpression(Settings.Expression, Settings.Variable);

        foreach (var parameter in Settings.TemplateParameters)
        {
          fitHandler.Fit.AddParameter(parameter.Name, parameter.Fit, parameter.IsPositive);
        }

        // The fit runs on a single curve of included concentrations against responses, with start
        // values taken from the results that Prepare initialized.
        var fitCurve = new BelbeZo.ModelFit.FitCurve(collection.CreateIncludedMolarConcentrationArray(), collection.CreateIncludedResponseArray());
        foreach (var parameter in Settings.TemplateParameters)
        {
          var fitResultsParameter = Results.GetParameter(String.Empty, parameter.Name);
          fitCurve.AddParameter(parameter.Name, fitResultsParameter.Value);
        }

        fitHandler.Fit.AddCurve(fitCurve);

        var result = fitHandler;
        fitHandler = null;
        return result;
      }
      finally
      {
        fitHandler?.Dispose();
      }
    }

    protected override void GetFittedParameters(BelbeZo.ModelFit.ModelBase fit)
    {
      // Index 0 is the one curve added in BeginFit; its fitted values and standard errors
      // overwrite the stored results.
      foreach (var parameter in fit[0])
      {
        var fitMathParameter = Results.GetParameter(String.Empty, parameter.Name);
        fitMathParameter.Value = parameter.Value;
        fitMathParameter.StandardError = parameter.StandardError;
      }
    }

    public override Int32 CalculateNumberOfPoints()
    {
      // Counts included curves, not individual data points.
      return Series.SampleCurves.Count(curve => curve.Markers.Included);
    }

    /// <summary>
    /// Example with factor 100: xStart 2 and xEnd 50 give (0.02, 5000) on a log scale and (0, 5000)
    /// on a linear scale.
    /// </summary>
    public static (double Min, double Max) Extrapolate(Double xStart, Double xEnd, Boolean isLogarithmic)
    {
      xEnd *= ExtrapolateFactor;
      if (isLogarithmic)
      {
        xStart /= ExtrapolateFactor;
      }
      else
      {
        xStart = 0;
      }

      return (xStart, xEnd);
    }

    /// <summary>
    /// Returns evenly spaces values either in logarithmic or linear space.
    /// </summary>
    /// <param name="curves"></param>
    /// <param name="isLogarithmic"></param>
    /// <param name="extrapolateAffinityCurves">If true, chart extends by factor 100 in positive x direction; if <paramref name="isLogarithmic"/> is true, extends by same factor in negative x-direction as well.</param>
    /// <returns></returns>
    public static Double[] CreateXArray(IEnumerable<KinCurveModel> curves, Boolean isLogarithmic, Boolean extrapolateAffinityCurves)
    {
      var collection = SampleCurveCollection.CreateAffinityPointCollection(curves.ToList());
      var xArray = collection.CreateIncludedMolarConcentrationArray();
      // Returns null when no concentration is included, so callers must handle a missing array.
      if (xArray.Length == 0)
      {
        return null;
      }

      double xStart = xArray.Min();
      var xEnd = xArray.Max();
      if (extrapolateAffinityCurves)
      {
        (xStart, xEnd) = Extrapolate(xStart, xEnd, isLogarithmic);
      }

      // A linear array always starts at 0 whatever the minimum concentration; both variants
      // contain ExtrapolateFactor (100) points.
      return !isLogarithmic ? ArrayFactory.CreateLinearArray(0, xEnd, ExtrapolateFactor) : ArrayFactory.CreateLogarithmicArray(xStart, xEnd, ExtrapolateFactor);
    }

    public Double[] CreateYArray(Double[] xArray)
    {
      var afunExpression = new StringBuilder(Settings.Expression);
      afunExpression.Append("|");
      afunExpression.Append(Settings.Variable);

      // The start string has the form "Variable;Name=Value;…", with values written in invariant
      // culture so the decimal separator is always a period.
      var afunStart = new StringBuilder(Settings.Variable);
      foreach (var parameter in Settings.TemplateParameters)
      {
        var fitResultsParameter = Results.GetParameter(String.Empty, parameter.Name);
        afunStart.Append(";");
        afunStart.Append(fitResultsParameter.Name);
        afunStart.Append("=");
        afunStart.Append(fitResultsParameter.Value.ToString(NumberFormatInfo.InvariantInfo));

        afunExpression.Append("|");
        afunExpression.Append(fitResultsParameter.Name);
        afunExpression.Append("=");
        afunExpression.Append(fitResultsParameter.Value.ToString(NumberFormatInfo.InvariantInfo));
      }

      try
      {
        // Evaluation failures from the curve library become null instead of an exception.
        return BelbeZo.CurveMath.CurveCalculateExpression(Settings.Expression, afunStart.ToString(), xArray);
      }
      catch (BelbeZo.BelbeZoException)
      {
        return null;
      }
    }

    protected void InitParameters()
    {
      // Every parameter is registered first, so the later lookups by name find an entry.
      Results.ClearParameters();
      foreach (var parameter in Settings.TemplateParameters)
      {
        Results.AddParameter(String.Empty, parameter.Name);
      }

      foreach (var parameter in Settings.TemplateParameters)
      {
        var fitResultsParameter = Results.GetParameter(String.Empty, parameter.Name);
        // Empty start value gives NaN; a plain number such as "1e-3" gives 0.001; any other text
        // is evaluated as an expression over the included points.
        if (String.IsNullOrEmpty(parameter.StartValueExpression))
        {
          fitResultsParameter.Value = Double.NaN;
        }
        else
        {
          if (Double.TryParse(parameter.StartValueExpression, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var startValue))
          {
            fitResultsParameter.Value = startValue;
          }
          else
          {
            var collection = SampleCurveCollection.CreateAffinityPointCollection(Series.SampleCurves);
            // With no included points the expression is not evaluated and the start value is 0;
            // positive-only parameters are then clamped up to 0.
            fitResultsParameter.Value = collection.NoIncludedPoints > 0 ? BelbeZo.CurveMath.CurveCalcChar(parameter.StartValueExpression, collection.CreateIncludedMolarConcentrationArray(), collection.CreateIncludedResponseArray()) : 0;
            if (parameter.IsPositive && fitResultsParameter.Value < 0)
            {
              fitResultsParameter.Value = 0;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns true only when it actually rewrote the constant Rmax start value; nothing changes
    /// when no curve is included.
    /// </summary>
    public bool ApplyConstantRmaxControl(double constantRmaxInResponseUnitPerDalton)
    {
      var hasIncludedSampleCurves = Series.SampleCurves.Any(c => c.Markers.Included);
      if (!hasIncludedSampleCurves)
      {
        return false;
      }

      var newRmax = CalculateConstantRmaxFromSampleMolecularWeight(constantRmaxInResponseUnitPerDalton);

      // The name must be exactly "Rmax" (case-sensitive, unlike the prefix test for parallel
      // kinetics), and SingleOrDefault throws if several parameters qualify.
      var constantRmaxParameter = Settings.TemplateParameters.SingleOrDefault(p => p.IsConstant && p.Name.Equals("Rmax") && p.FitOptions.FitOptions.Count == 1);
      if (constantRmaxParameter != null && !IsEqualRmaxValue(constantRmaxParameter.StartValueExpression, newRmax))
      {
        // Example: molecular weight 150000 and 0.001 response units per dalton give 150, stored as
        // "150.0".
        constantRmaxParameter.StartValueExpression = newRmax.ToString("0.0", CultureInfo.InvariantCulture);
        return true;
      }

      return false;
    }

    private double CalculateConstantRmaxFromSampleMolecularWeight(double constantRmaxInResponseUnitPerDalton)
    {
      // A missing molecular weight yields NaN, which then formats as "NaN".
      return (double)(Series.MolecularWeight ?? Double.NaN) * constantRmaxInResponseUnitPerDalton;
    }

    private static bool IsEqualRmaxValue(string currentRmaxExpression, double newRmax)
    {
      // Values are compared after rounding to one decimal, so 150.04 matches an existing "150.0"
      // and causes no rewrite.
      return String.Equals(newRmax.ToString("0.0", CultureInfo.InvariantCulture), currentRmaxExpression, StringComparison.Ordinal);
    }

    #endregion Methods
  }
}
