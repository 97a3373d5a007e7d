using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.BelbeZo.ModelFit;
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Factories;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Mappers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Factories;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
	/// <summary>
	/// A mathematical model fit performed on a series of <see cref="KinCurveModel"/>.
	/// </summary>
	public abstract class FitModel
	{
		/// <summary>
		/// Gets global parameter for specified <paramref name="curve"/>.
		/// </summary>
		/// <param name="curve">Curve to get global parameter for.</param>
		/// <param name="parameter">Template parameter to fetch the parameter for.</param>
		/// <returns>Fitted parameter object.</returns>
		public abstract FittedParameterItem GetGlobalParameter(
			KinCurveModel curve,
			TemplateParameterItem parameter);

		/// <summary>
		/// Begins the fit process.
		/// </summary>
		/// <returns>A handler with data and methods to finalize the fit.</returns>
		public abstract FitHandler BeginFit();

		/// <summary>
		/// When inherited, sets all fitted parameters for the fit.
		/// </summary>
		/// <param name="fit">The fit.</param>
		protected abstract void GetFittedParameters(ModelBase fit);

		/// <summary>
		/// When inherited, calculates how many data points there are in the <see cref="SeriesModel"/>.
		/// </summary>
		/// <returns>Number of points in the <see cref="SeriesModel"/>.</returns>
		public abstract int CalculateNumberOfPoints();

		/// <summary>
		/// When inherited, checks whether the template parameter is not fitted on a curve level.
		/// </summary>
		/// <param name="templateParameter">Template parameter to check.</param>
		/// <returns>True if the template parameter has a global parameter (not fitted / not same value), false otherwise.</returns>
		public abstract bool HasSameValueForAllCurves(TemplateParameterItem templateParameter);

		/// <summary>
		/// Gets/inits underlying fit entity.
		/// </summary>
		protected FitEntity Entity { get; }

		/// <summary>
		/// Gets the series.
		/// </summary>
		public SeriesModel Series { get; }

		/// <summary>
		/// Gets the fit settings.
		/// </summary>
		public FitSettingsModel Settings { get; private set; }

		/// <summary>
		/// Gets the fit results.
		/// </summary>
		public FitResultsModel Results { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether this model is allowed to perform a fit.
		/// </summary>
		public bool IsAllowFit { get; set; } = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="FitModel"/> class.
		/// </summary>
		/// <param name="series">Series.</param>
		/// <param name="entity">Entity with <see cref="FitSettingsEntity"/> and <see cref="FitResultsEntity"/>.</param>
		protected FitModel(
			SeriesModel series,
			FitEntity entity)
		{
			Entity = entity;
			Series = series;

			// Settings and Results wrap the entity's parts, so Entity must already be assigned and
			// carry non-null Settings and Results.
			Init();
		}

		private void Init()
		{
			Settings = new FitSettingsModel(Entity.Settings);
			Results = new FitResultsModel(Entity.Results);
		}

		/// <summary>
		/// Updates the results from the <see cref="FitHandler"/>.
		/// </summary>
		/// <param name="fitHandler">Fit data for fit continuation.</param>
		public void EndFit(FitHandler fitHandler)
		{
			// store data in results
			Results.Message = fitHandler.Message;
			// Missing parameters are copied in before the null-fit check, so a failed fit still
			// reports them.
			fitHandler.MissingParameters.CopyTo(Results.MissingParameters);
			// A fit counts as valid only when the handler reports no message, even if a fit object
			// exists.
			Results.IsValid = fitHandler.Message == FitModelMessage.None;
			Results.Iterations = fitHandler.Iterations;

			ModelBase fit = fitHandler.Fit;
			if (fit == null)
			{
				// Without a fit object the fitted parameters and Chi2 keep their earlier values;
				// only message, validity and iterations change.
				return;
			}

			// set fit parameters
			GetFittedParameters(fit);

			Results.Chi2 = fit.Chi2;
		}

		/// <summary>
		/// Gets the global parameter value.
		/// </summary>
		/// <param name="parameterName">Name of the parameter for which to return the value.</param>
		/// <param name="parameterType">Type of the parameter.</param>
		/// <returns>Fitted parameter value.</returns>
		public virtual double? GetGlobalParameterValue(string parameterName, FittedParameterType parameterType)
		{
			// Only parameters that hold one value for all curves can be read globally; a per-curve
			// parameter name yields null.
			var parameter = FindMatchingGlobalParameter(parameterName);

			if (parameter is null)
			{
				return null;
			}

			// The value is taken from any one included curve, which is enough because a global
			// parameter is the same on every curve.
			var fittedParameter = GetGlobalParameter(parameter);

			if (fittedParameter is null)
			{
				return null;
			}

			// Unknown parameter types give null rather than throwing, matching the other not-found
			// paths.
			switch (parameterType)
			{
				case FittedParameterType.Value:
					return fittedParameter.Value;
				case FittedParameterType.Tvalue:
					return fittedParameter.Tvalue;
				case FittedParameterType.StandardError:
					return fittedParameter.StandardError;
				default:
					return null;
			}
		}

		/// <summary>
		/// Gets the report parameter value.
		/// </summary>
		/// <param name="reportParameterName">Name of the report parameter.</param>
		/// <returns> Fitted parameter value.</returns>
		public double? GetReportParameterValue(string reportParameterName)
		{
			// Names are matched case-sensitively; with duplicate names the first report parameter
			// wins.
			var reportParameter = Settings.ReportParameters.FirstOrDefault(r => string.Equals(r.Name, reportParameterName, StringComparison.Ordinal));

			if (reportParameter is null)
			{
				return null;
			}

			return EvaluateReportParameterExpression(reportParameter);
		}

		private double? EvaluateReportParameterExpression(ReportParameterItem parameter)
		{
			var evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);

			// Every variable in the formula must resolve to a global fitted value; one missing
			// variable makes the whole result null.
			foreach (string variable in evaluator.FindUnknownFunctionsAndVariables(parameter.Expression).Variables)
			{
				// Only the fitted Value is used here, never the T-value or standard error.
				double? fittedParameterValue = GetGlobalParameterValue(variable, FittedParameterType.Value);

				if (!fittedParameterValue.HasValue)
				{
					return null;
				}

				evaluator.SetVariableValue(variable, fittedParameterValue.Value);
			}

			// Evaluation errors yield null so a bad formula never aborts a report.
			try
			{
				return evaluator.Evaluate(parameter.Expression).GetNumber();
			}
			catch (ExpressionEvaluatorException)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets a list of template parameters with the same value for all sensorgram in this fit model.
		/// </summary>
		public IReadOnlyCollection<TemplateParameterItem> TemplateParametersWithSameValueForAllCurves =>
			Settings.TemplateParameters.Where(HasSameValueForAllCurves).ToList();

		internal virtual TemplateParameterItem FindMatchingGlobalParameter(string parameterName)
		{
			return TemplateParametersWithSameValueForAllCurves
					.FirstOrDefault(p => string.Equals(p.Name, parameterName, StringComparison.Ordinal));
		}

		private FittedParameterItem GetGlobalParameter(TemplateParameterItem parameter)
		{
			KinCurveModel curveExceptStatic = Series.AnyIncludedCurve;

			// With no included curve there is nothing to read a global value from, so null is
			// returned.
			return curveExceptStatic is null ? null : GetGlobalParameter(curveExceptStatic, parameter);
		}

		/// <summary>
		/// Checks the syntax of an expression.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns>true, if syntax is ok.</returns>
		public static bool CheckExpression(string expression)
		{
			// A plain number in invariant culture, such as "1.5e-3", is always accepted.
			if (CheckExpressionNumeric(expression))
			{
				return true;
			}

			// Text made only of number characters that still failed to parse, such as "1,2" or
			// "--5", is rejected instead of being passed to the syntax checker.
			if (CheckIfAAllIsNumericalChar(expression))
			{
				return false;
			}

			try
			{
				return Solrato.BelbeZo.CurveMath.CurveCalcCharSyntaxCheck(expression);
			}
			catch (BelbeZo.BelbeZoException)
			{
				// Math library failures are surfaced as a general InvalidOperationException with
				// no inner exception.
				throw new InvalidOperationException();
			}
		}

		private static bool CheckIfAAllIsNumericalChar(string expression)
		{
			// Empty text also passes this test, because All is true on an empty sequence.
			return expression.All(c => char.IsDigit(c) || c == 'e' || c == ',' || c == '.' || c == '-');
		}

		/// <summary>
		/// Checks if expression is numeric.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <returns>True if expression only contains a number, false otherwise.</returns>
		public static bool CheckExpressionNumeric(string expression)
		{
			double d;
			// Float allows signs, a decimal point, exponents and surrounding spaces, but no
			// thousands separators.
			return double.TryParse(expression, NumberStyles.Float, NumberFormatInfo.InvariantInfo,
				out d);
		}

		/// <summary>
		/// Adds the fit to the specified collection.
		/// </summary>
		/// <param name="collection">Collection to add the fit to.</param>
		internal void AddTo(ICollection<FitEntity> collection)
		{
			collection.Add(Entity);
		}

		/// <summary>
		/// Performs the quality control.
		/// </summary>
		internal void PerformQualityControl()
		{
			// The U-value result is written into the entity before the quality checks run, so they
			// can read it from the same entity.
			var uValueResults = UValueCalculatorFactory.Create(this).Calculate();
			UValueResultsEntity uValueResultsEntity = Entity.Results.UValueResults;
			uValueResultsEntity.Status = uValueResults.Status.MapByName<UValueStatusDal>();
			uValueResultsEntity.Direction = uValueResults.Direction.MapByName<UValueDirectionDal>();
			uValueResultsEntity.UValue = uValueResults.UValue;
			QualityControlResultsMapper.MapToEntity(
				QualityControlCalculatorFactory.Create(this, Series.InstrumentType).Calculate(),
				Entity.Results.QualityControlResults);
		}
	}
}
