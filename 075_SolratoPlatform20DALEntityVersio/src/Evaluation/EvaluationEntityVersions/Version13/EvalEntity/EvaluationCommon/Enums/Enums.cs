/*
 * Declares common enums for blank subtraction, concentration units, control, fit, flow cell,
 * injection, relative position, sensorgram and step purpose types; four of them are data contracts
 * whose members are serialized by name.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums
{
  #region Public enumerations

  public enum BlankSubtractionTypeDal
  {
    Nearest, AverageNearest, Preceding, Following
  }

  /// <summary>
  /// Values follow the listed order, for example uM 1, nM 6 and Percent 12, so moving a member
  /// changes the number behind every member after it.
  /// </summary>
  public enum ConcentrationUnitTypeDal
  {
    // this order must be maintained - cache bug
    None, uM, ug_per_ml, g_per_l, ng_per_ml, mM, nM, mg_per_ml, M, pM, pg_per_ml, Unit, Percent
  }

  /// <summary>
  /// DataContract without a namespace uses the serializer's default namespace derived from the CLR
  /// namespace, unlike the contracts declared with an empty Namespace.
  /// </summary>
  [DataContract]
  public enum ControlTypeDal
  {
    [EnumMember]
    None,
    [EnumMember]
    PositiveControl,
    [EnumMember]
    NegativeControl,
    [EnumMember]
    BlankControl
  }

  public enum FitTypeDal
  {
    Linear, Polynomial, None
  }

  [DataContract]
  public enum FlowCellTypeDal
  {
    [EnumMember]
    One,
    [EnumMember]
    Two,
    [EnumMember]
    TwoSubtractedWithOne,
    [EnumMember]
    Three,
    [EnumMember]
    Four,
    [EnumMember]
    FourSubtractedWithThree,
    [EnumMember]
    ThreeSubtractedWithOne,
    [EnumMember]
    FourSubtractedWithOne
  } 

  public enum InjectionTypeDal
  {
    None, //Binding sensorgram standard types
          Capture, Analyte, Enhancement, Regeneration, 

          //Binding sensorgram complex cycle types
          SingleCycleKinetics, SolventCorrectionClassic, SolventCorrectionStepwise, 
          /// <summary>
          /// Wash is pinned to 9 after SolventCorrectionStepwise at 7, so no member has 8;
          /// CarryOverControl 10 and General 11 follow, then Aba 12, Ligand 13 and Dual 14.
          /// </summary>
          Wash = 9, CarryOverControl, General,

          //AbA sensorgram types
          Aba,

          //Sensorgram created by adding a Ligand sample injection type
          Ligand,

          //Binding sensorgram dual-channel cycle type
          Dual
  }

  public enum RelativePositionDal
  {
    AfterStart, BeforeStart, AfterEnd, BeforeEnd, AfterDissociationEnd, BeforeDissociationEnd
  }

  [DataContract]
  public enum SensorgramTypeDal
  {
    [EnumMember]
    None,
    [EnumMember]
    Act,
    [EnumMember]
    Ref,
    [EnumMember]
    RefSub,
    [EnumMember]
    Corr
  }  

  [DataContract]
  public enum StepPurposeTypeDal
  {
    [EnumMember]
    None,
    [EnumMember]
    Startup,
    [EnumMember]
    Analysis,
    [EnumMember]
    SolventCorrection,
    [EnumMember]
    RmaxControl,
    [EnumMember]
    ChannelNormalization,
    [EnumMember]
    Conditioning,
    [EnumMember]
    General,
    [EnumMember]
    Immobilization,
    [EnumMember]
    Calibration
  }

  #endregion

}
