/*
 * Wraps a persisted fit results entity. Its values are exposed as mapped enums and typed wrappers,
 * and the setters write straight through to the entity. Fitted parameters are kept twice: in the
 * entity's list and in a dictionary keyed by identifier that is built at construction, so
 * AddParameter and ClearParameters update both together. Quality control results and the U-value
 * accessors are derived from the entity on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Mappers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
  public sealed class FitResultsModel
  {
    private FitResultsEntity Entity { get; }

    public int Iterations { get; internal set; }

    public double Chi2
    {
      // A negative stored value reads as NaN, so -1 gives NaN, while a stored NaN passes through
      // as it is.
      get => Entity.Chi2 < 0 ? double.NaN : Entity.Chi2;
      internal set => Entity.Chi2 = value;
    }

    public bool IsValid
    {
      get => Entity.IsValid;
      set => Entity.IsValid = value;
    }

    public FitModelMessage Message
    {
      get => Entity.Message.MapByName<FitModelMessage>();
      set => Entity.Message = value.MapByName<FitModelMessageDal>();
    }

    public UValueStatus UValueStatus => Entity.UValueResults.Status.MapByName<UValueStatus>();

    public UValueDirection UValueDirection => Entity.UValueResults.Direction.MapByName<UValueDirection>();

    public double? UValue => Entity.UValueResults.UValue;

    public int? UValueTimes100
    {
      get
      {
        const double hundred = 100.0;
        if (UValueStatus != UValueStatus.CalculationSuccessful)
        {
          return null;
        }
        double? uValue = Entity.UValueResults.UValue;
        if (uValue == null)
        {
          return null;
        }
        // The value is scaled and rounded half away from zero, so 0.125 gives 13 and -0.125 gives
        // -13. The result is null unless the calculation succeeded and a value exists.
        return (int)Math.Round(hundred * uValue.Value, MidpointRounding.AwayFromZero);
      }
    }

    public QualityControlResults QualityControlResults
    {
      get
      {
        // A new object is built on every read, so two reads return separate instances.
        var qualityControlResults = new QualityControlResults();
        QualityControlResultsMapper.MapToModel(Entity.QualityControlResults, qualityControlResults);
        return qualityControlResults;
      }
    }

    public MissingParametersModel MissingParameters { get; private set; }

    private Dictionary<ParameterIdentifier, FittedParameterItem> Parameters { get; set; }

    public FitResultsModel(FitResultsEntity entity)
    {
      Entity = entity;
      Init();
    }

    public static FitResultsEntity CreateDefaultEntity()
    {
      // The defaults match a fit that has not been run yet: Chi2 is NaN, the results are invalid,
      // and every collection is empty.
      return new FitResultsEntity
      {
        Chi2 = double.NaN,
        IsValid = false,
        Message = 0,
        MissingParameters = MissingParametersModel.CreateDefaultEntity(),
        FittedParameters = new List<ParameterEntity>(),
        UValueResults = new UValueResultsEntity(),
        QualityControlResults = new QualityControlResultsEntity()
      };
    }

    private void Init()
    {
      MissingParameters = new MissingParametersModel(Entity.MissingParameters);
      // ToDictionary throws if two stored parameters have equal identifiers.
      Parameters = Entity.FittedParameters.ToDictionary(p => new ParameterIdentifier(p.ParameterIdentifierEntity), p => new FittedParameterItem(p.FittedParameterItemEntity));
    }

    public FittedParameterItem GetParameter(string key, string parameterName)
    {
      // A new identifier is built from key and name, so the lookup depends on the equality that
      // ParameterIdentifier defines.
      var id = new ParameterIdentifier(new ParameterIdentifierEntity { Key = key, ParameterName = parameterName });
      if (!Parameters.ContainsKey(id))
      {
        return null;
      }

      return Parameters[id];
    }

    internal void ClearParameters()
    {
      Entity.FittedParameters.Clear();
      Parameters.Clear();
    }

    internal void AddParameter(string key, string parameterName)
    {
      // A new parameter starts with a value and a standard error of 0, and its item name is the
      // parameter name.
      var parameter = new ParameterEntity
      {
        ParameterIdentifierEntity = new ParameterIdentifierEntity
        {
          Key = key,
          ParameterName = parameterName
        },
        FittedParameterItemEntity = new FittedParameterItemEntity
        {
          Name = parameterName,
          Value = 0,
          StandardError = 0
        }
      };
      Entity.FittedParameters.Add(parameter);
      // Dictionary.Add throws if this identifier is already present.
      Parameters.Add(new ParameterIdentifier(parameter.ParameterIdentifierEntity), new FittedParameterItem(parameter.FittedParameterItemEntity));
    }

    internal double GetParameterValue(string key, string parameterName)
    {
      // A parameter that does not exist yields NaN rather than null.
      return GetParameter(key, parameterName)?.Value ?? double.NaN;
    }
  }
}
