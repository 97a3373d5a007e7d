using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// Class to entity curve filter section
  /// </summary>
  [DataContract]
  public class CurveFilterSectionEntity
  {
    #region private fields

    /// <summary>
    /// Created lazily by the FilterSectionItems getter; there is no setter, so items are only added
    /// to or removed from this one list.
    /// </summary>
    private List<CurveFilterSectionItemEntity> _filterSectionItems;

    #endregion

    #region constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionEntity"/> class.
    /// </summary>
    /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
    /// <param name="isExpanded">if set to <c>true</c> [is expanded].</param>
    public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded)
      : this(curveFilterSectionType, isExpanded, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionEntity"/> class.
    /// </summary>
    /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
    /// <param name="isExpanded">if set to <c>true</c> [is expanded].</param>
    /// <param name="injectionTypeAndIndex">Index of the injection type and.</param>
    public CurveFilterSectionEntity(CurveFilterSectionType curveFilterSectionType, bool isExpanded, InjectionTypeAndIndexEntity injectionTypeAndIndex)
      : this(curveFilterSectionType, isExpanded, injectionTypeAndIndex, null, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionEntity"/> class.
    /// </summary>
    /// <param name="curveFilterSectionType">Type of the curve filter section.</param>
    /// <param name="isExpanded">if set to <c>true</c> [is expanded].</param>
    /// <param name="injectionTypeAndIndex">Index of the injection type and.</param>
    /// <param name="userDefinedVariableKey">The user defined variable key.</param>
    /// <param name="isNumericalUserDefinedVariable">if set to <c>true</c>, userDefinedVariable is of a numerical type.</param>
    public CurveFilterSectionEntity(
      CurveFilterSectionType curveFilterSectionType,
      bool isExpanded,
      InjectionTypeAndIndexEntity injectionTypeAndIndex,
      string userDefinedVariableKey,
      bool isNumericalUserDefinedVariable)
    {
      // All overloads end here; the shorter ones pass null for the injection and variable key and
      // false for the numerical flag.
      CurveFilterSectionType = curveFilterSectionType;
      IsExpanded = isExpanded;
      // A null value here makes IsInjectionCurveFilterSectionEntity return false, so this argument
      // decides which kind of section this is.
      InjectionTypeAndIndex = injectionTypeAndIndex;
      UserDefinedVariableKey = userDefinedVariableKey;
      IsNumericalUserDefinedVariable = isNumericalUserDefinedVariable;
    }

    #endregion

    #region public properties

    /// <summary>
    /// Gets or sets the type of the curve filter section.
    /// </summary>
    /// <value>The type of the curve filter section.</value>
    [DataMember]
    public CurveFilterSectionType CurveFilterSectionType { get; set; }

    /// <summary>
    /// Gets or sets the injection type and index.
    /// </summary>
    /// <value>The injection type and index.</value>
    [DataMember]
    public InjectionTypeAndIndexEntity InjectionTypeAndIndex { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance is injection curve filter section entity.
    /// </summary>
    /// <value><c>true</c> if an injection type and index is set; otherwise, <c>false</c>.</value>
    public bool IsInjectionCurveFilterSectionEntity
    {
      // Derived from InjectionTypeAndIndex alone and not stored, so it always follows the current
      // value of that property.
      get { return InjectionTypeAndIndex != null; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is expanded.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is expanded; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public bool IsExpanded { get; set; }

    /// <summary>
    /// Gets the FilterSectionItemEntities.
    /// </summary>
    [DataMember]
    public List<CurveFilterSectionItemEntity> FilterSectionItems
    {
      // Never returns null; the list is made empty on first access, so a section built without
      // items still offers an empty list.
      get { return _filterSectionItems ?? (_filterSectionItems = new List<CurveFilterSectionItemEntity>()); }
    }

    /// <summary>
    /// Gets or sets the run.
    /// </summary>
    /// <value>The run.</value>
    [DataMember]
    public Guid Run { get; set; }

    /// <summary>
    /// Gets or sets the grouping user defined variable key.
    /// </summary>
    /// <value>The grouping user defined variable key.</value>
    [DataMember]
    public string UserDefinedVariableKey { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this option is a numerical user defined variable.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is numerical user defined variable]; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public bool IsNumericalUserDefinedVariable { get; set; }

    /// <summary>
    /// Gets or sets the preselected filter section item keys
    /// </summary>
    /// <value>
    /// The preselected filter section item keys.
    /// </value>
    public IEnumerable<CurveFilterSectionItemKeyEntity> PreselectedFilterSectionItemKeys { get; set; }

    #endregion
  }
}
