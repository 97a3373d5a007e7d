/*
 * Declares the enums for fit model messages, purpose, parameter mapping, model type, parameter
 * fitting, parameter format and the injection phase a parameter applies to.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// None is 0; ThreeConcentrationsRequiredForEachCycle, the last member, is 9.
  /// </summary>
  public enum FitModelMessageDal
  {
    None,
    InitialValueMissing,
    CalculationError,
    NoCurvesIncluded,
    TooManyParameters,
    TooManyCurves,
    TooManyIterations,
    ThreeConcentrationsRequired, 
    ThreeConcentrationsRequiredForEachRmax, 
    ThreeConcentrationsRequiredForEachCycle
  }

  public enum FitPurposeDal
  {
    None,
    Affinity,
    Kinetics,
  }

  public enum MapParameterTo
  {
    None, InjectionStartTime, InjectionStopTime, TimeOfFirstPointAfterInjectionStop,
    YMaxAfterInjectionStop, MolarConcentration, MW, Flow
  }

  public enum ModelTypeDal
  {
    Expression, DLL, ODE, RIODE
  }

  /// <summary>
  /// Only this enum here is a data contract; each member needs EnumMember or the serializer rejects
  /// that value.
  /// </summary>
  [DataContract(Namespace = "")]
  public enum ParameterFitDal
  {
    [EnumMember]
    Fixed,
    [EnumMember]
    FitLocal, 
    [EnumMember]
    FitGlobal
  }

  public enum ParameterFormat
  {
    Unknown,
    Fitted = 1,
    Time = 2,
    Response = 3,
    User = 4,
    StdErr = 5,
  }

  public enum ParameterInjection
  {
    Always, OnlyAssociation, OnlyDissociation
  }
}
