using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// Concentrations with the unit they are expressed in; the two are always set together by the
  /// constructor.
  /// </summary>
  [DataContract]
  public class CurveFilterSectionItemConcentrationsKeyValueEntity
  {
    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionItemConcentrationsKeyValueEntity"/> class.
    /// </summary>
    /// <param name="concentrations">The concentrations.</param>
    /// <param name="concentrationUnit">The concentration unit.</param>
    public CurveFilterSectionItemConcentrationsKeyValueEntity(float?[] concentrations, ConcentrationUnitTypeDal concentrationUnit)
    {
      // The array is stored as given, so a null array and null entries are both kept as they are.
      Concentrations = concentrations;
      ConcentrationUnit = concentrationUnit;
    }

    #endregion

    #region public properties

    /// <summary>
    /// Entries are nullable, so one concentration can be absent while others are present.
    /// </summary>
    [DataMember]
    public float?[] Concentrations { get; set; }


    /// <summary>
    /// Gets or sets the concentration unit.
    /// </summary>
    /// <value>The concentration unit.</value>
    [DataMember]
    public ConcentrationUnitTypeDal ConcentrationUnit { get; set; }

    #endregion
  }
}
