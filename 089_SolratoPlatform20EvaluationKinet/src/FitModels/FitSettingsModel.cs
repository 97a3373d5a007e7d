/*
 * Wraps a fit settings entity. Simple properties write through to it, while the template and
 * report parameter collections are built from it once at construction. MaxNoIterations lives only
 * in memory and starts at int.MaxValue. The model also works out the fit time window for a curve
 * from the entity's injection setting, counts template parameters by kind and replaces template
 * parameters by name. ParameterCounts and StartStopTimes are result holders that stay unchanged
 * once built.
 */
using System;
using System.Linq;
using Solrato.BelbeZo;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
  public sealed class FitSettingsModel
  {
    private FitSettingsEntity Entity { get; set; }

    public FitPurpose FitPurpose => Entity.FitPurpose.MapByName<FitPurpose>();

    public KineticGroupingMode GroupingMode => Entity.GroupingMode.MapByName<KineticGroupingMode>();

    public string Expression
    {
      get => Entity.Expression;
      set => Entity.Expression = value;
    }

    public MathModelType ModelType
    {
      get => Entity.ModelType.MapByName<MathModelType>();
      set => Entity.ModelType = value.MapByName<ModelTypeDal>();
    }

    public string Name
    {
      get => Entity.Name;
      set => Entity.Name = value;
    }

    public string Identifier
    {
      get => Entity.Identifier;
      set => Entity.Identifier = value;
    }

    public string Variable
    {
      get => Entity.Variable;
      set => Entity.Variable = value;
    }
    
    public TemplateParameterCollection TemplateParameters { get; set; }

    public ReportParameterCollection ReportParameters { get; set; }

    public int MaxNoIterations { get; set; }

    public FitSettingsModel(FitSettingsEntity entity)
    {
      Entity = entity;
      Init();
    }

    private void Init()
    {
      TemplateParameters = new TemplateParameterCollection(Entity.TemplateParameters);
      ReportParameters = new ReportParameterCollection(Entity.ReportParameters);
      // MaxNoIterations is not read from the entity, so every new model starts without a practical
      // iteration cap until a caller sets one.
      MaxNoIterations = int.MaxValue;
    }

    internal string[] GetParameterNames()
    {
      // The array is sized from one pass over the collection and filled in a second pass in the
      // same order.
      string[] parameterNames = new string[TemplateParameters.Count()];
      int index = 0;
      foreach (TemplateParameterItem parameter in TemplateParameters)
      {
        parameterNames[index] = parameter.Name;
        index += 1;
      }
      return parameterNames;
    }

    public StartStopTimes GetTimeLimits(KinCurveModel curve)
    {
      if (curve == null) throw new ArgumentNullException("curve");
      switch (Entity.Injection.MapByNameFast<ParameterInjection>())
      {
        case ParameterInjection.OnlyAssociation:
          // Association allows at most one analysed sub-injection; single cycle data is
          // refused.
          if (curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis) > 1)
            throw new NotSupportedException("Single cycle kinetics not supported for fit model.");
          // The window is that of sub-injection 0.
          return new StartStopTimes(curve.AlignedInjectionStartTime(0), curve.AlignedInjectionStopTime(0));
        case ParameterInjection.OnlyDissociation:
          // Dual injections use the window of sub-injection B. Otherwise the window starts at the
          // stop of the last analysed sub-injection: with 3 analysed sub-injections, the stop of
          // index 2, and runs open-ended.
          if (curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).InjectionType == InjectionDataModelType.Dual)
            return new StartStopTimes(curve.AlignedInjectionStartTime(NamedSubInjectionType.B.ToSubInjection()), curve.AlignedInjectionStopTime(NamedSubInjectionType.B.ToSubInjection()));
          return new StartStopTimes(curve.AlignedInjectionStopTime(curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis) - 1), float.PositiveInfinity);
        default:
          // Any other injection setting leaves the window open at both ends, from negative to
          // positive infinity.
          return new StartStopTimes(float.NegativeInfinity, float.PositiveInfinity);
      }
    }

    public ParameterCounts CalculateNumberOfParameters()
    {
      int globalCount = 0;
      int localCount = 0;
      int constantCount = 0;

      // Each parameter counts at most once, with global taking precedence over local and local
      // over constant. A parameter with none of these flags counts nowhere, so the three counts
      // can add up to less than the number of parameters.
      foreach (TemplateParameterItem parameter in TemplateParameters)
      {
        if (parameter.IsGlobal)
          globalCount += 1;
        else if (parameter.IsLocal)
          localCount += 1;
        else if (parameter.IsConstant)
          constantCount += 1;
      }

      return new ParameterCounts(globalCount, localCount, constantCount);
    }

    public void ReplaceTemplateParameter(TemplateParameterItem templateParameter)
    {
      // Single throws when no name matches or more than one does. string.Equals compares names
      // ordinally and case-sensitively. A clone is stored, so the caller's object stays separate
      // from the collection.
      TemplateParameterItem sample = TemplateParameters.Single(p => p.Name.Equals(templateParameter.Name));
      TemplateParameters.Replace(sample, templateParameter.Clone());
    }
  }

  /// <summary>
  /// Holds how many template parameters are global, local and constant, as counted by
  /// CalculateNumberOfParameters.
  /// </summary>
  public class ParameterCounts
  {
    public int GlobalCount { get; private set; }

    public int LocalCount { get; private set; }

    public int ConstantCount { get; private set; }

    public ParameterCounts(int globalCount, int localCount, int constantCount)
    {
      GlobalCount = globalCount;
      LocalCount = localCount;
      ConstantCount = constantCount;
    }
  }

  /// <summary>
  /// Holds a time window for a fit, where an infinite start or stop means that end is open.
  /// </summary>
  public class StartStopTimes
  {
    public float StartTime { get; private set; }

    public float StopTime { get; private set; }

    public StartStopTimes(float startTime, float stopTime)
    {
      StartTime = startTime;
      StopTime = stopTime;
    }
  }
}
