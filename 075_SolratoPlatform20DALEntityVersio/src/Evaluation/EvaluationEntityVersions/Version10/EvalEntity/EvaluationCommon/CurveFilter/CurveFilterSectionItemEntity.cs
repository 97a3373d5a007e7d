namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// One choosable entry in a filter section: a typed key and whether curves with that key are
  /// included.
  /// </summary>
  public class CurveFilterSectionItemEntity
  {
    #region constructor

    /// <summary>
    /// Every typed overload forwards here after wrapping its value in the matching key subtype.
    /// </summary>
    public CurveFilterSectionItemEntity(CurveFilterSectionItemKeyEntity key, bool isIncluded)
    {
      Key = key;
      IsIncluded = isIncluded;
    }

    /// <summary>
    /// Wraps the string in a string key, so a null string still gives a non-null Key whose Value is
    /// null.
    /// </summary>
    public CurveFilterSectionItemEntity(string key, bool isIncluded)
      : this(new CurveFilterSectionItemStringKeyEntity(key), isIncluded)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
    public CurveFilterSectionItemEntity(float? key, bool isIncluded)
      : this(new CurveFilterSectionItemFloatKeyEntity(key), isIncluded)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
    public CurveFilterSectionItemEntity(int? key, bool isIncluded) 
      :this(new CurveFilterSectionItemIntegerKeyEntity(key), isIncluded)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveFilterSectionItemEntity"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
    public CurveFilterSectionItemEntity(System.Enum value, bool isIncluded) 
      : this(new CurveFilterSectionItemEnumKeyEntity(value), isIncluded)
    {
    }

    /// <summary>
    /// Leaves Key null and IsIncluded false; both must be set afterwards.
    /// </summary>
    public CurveFilterSectionItemEntity()
    {
    }
    
    #endregion

    #region public properties

    /// <summary>
    /// The concrete key subtype follows from the constructor overload used.
    /// </summary>
    public CurveFilterSectionItemKeyEntity Key { get; set; }

    public bool IsIncluded { get; set; }

    #endregion
  }
}
