/*
 * Declares the enums a fit model setup refers to. Only ParameterFitDal is marked as a data
 * contract, so only its members are serialized by name through the data contract serializer.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels
{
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
    ThreeConcentrationsRequiredForEachCycle,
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
  /// An empty Namespace keeps the serialized contract free of the default namespace derived from
  /// the CLR namespace, and each member needs EnumMember to be serializable.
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

  /// <summary>
  /// Unknown gets 0 implicitly, so the explicit values 1 to 5 continue the same sequence without a
  /// gap.
  /// </summary>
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
