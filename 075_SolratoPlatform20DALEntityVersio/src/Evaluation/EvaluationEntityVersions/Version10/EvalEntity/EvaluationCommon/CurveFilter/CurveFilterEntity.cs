using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// Class to entity curve filter
  /// </summary>
  public class CurveFilterEntity
  {
    #region private fields

    /// <summary>
    /// Left null until first read; the getter creates the list on demand.
    /// </summary>
    private List<CurveFilterSectionEntity> _filterSectionEntities;

    #endregion

    #region public properties

    /// <summary>
    /// Get or set entity curve filter sections
    /// </summary>
    public List<CurveFilterSectionEntity> FilterSectionEntities
    {
      get
      {
        // Never returns null: a missing or null-assigned list is replaced by a new empty list on
        // the next read, so callers can add without checking.
        return _filterSectionEntities ?? (_filterSectionEntities = new List<CurveFilterSectionEntity>());
      }
      // Assigning null is allowed and only resets the list; the next read will create a fresh
      // empty one.
      set
      {
        _filterSectionEntities = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is expanded.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
    /// </value>
    public bool IsExpanded { get; set; }

    #endregion
  }
}
