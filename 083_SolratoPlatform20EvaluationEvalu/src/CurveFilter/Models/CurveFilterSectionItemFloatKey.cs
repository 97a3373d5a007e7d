/*
 * Provides a filter key for a single nullable float, such as a numeric property used to group
 * curves. A null value counts as a missing value. Missing-injection keys are checked first in both
 * equality and ordering, then values are compared numerically, and null sorts below any number.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
  public partial class CurveFilterSectionItemFloatKey : CurveFilterSectionItemKey
  {
    public CurveFilterSectionItemFloatKey(
      CurveFilterSectionItemFloatKeyEntity entity) : base(entity)
    {
    }

    /// <summary>
    /// Uses the entity's single-argument constructor and leaves the missing-injection flag to that
    /// entity.
    /// </summary>
    public CurveFilterSectionItemFloatKey(float? key)
      : this(new CurveFilterSectionItemFloatKeyEntity(key))
    {
    }

    private CurveFilterSectionItemFloatKey(float? key, bool isMissingInjection)
      : this(CurveFilterSectionItemFloatKeyEntity.CreateCurveFilterSectionItemFloatKeyEntity(key, isMissingInjection))
    {
    }

    public static CurveFilterSectionItemFloatKey CreateMissingInjectionKey()
    {
      return new CurveFilterSectionItemFloatKey(null, true);
    }

    private CurveFilterSectionItemFloatKeyEntity EnumEntity => (CurveFilterSectionItemFloatKeyEntity)this.Entity;

    private float? Value => this.EnumEntity.Value;

    public override bool IsMissingValue => this.Value == null;

    /// <summary>
    /// Equals compares the value and the missing-injection flag. GetHashCode uses only the value,
    /// which still gives equal keys equal hashes.
    /// </summary>
    protected bool Equals(CurveFilterSectionItemFloatKey other)
    {
      if (other == null) return false;
      return Equals(this.Value, other.Value) && IsMissingInjection == other.IsMissingInjection;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((CurveFilterSectionItemFloatKey)obj);
    }

    public override int GetHashCode()
    {
      return this.Value == null ? 0 : this.Value.GetHashCode();
    }

    /// <summary>
    /// After the missing-injection check, the cast assumes other is a float key. For example 1.5
    /// &gt; 0.2 gives 1, and null against 0.2 gives -1.
    /// </summary>
    public override int CompareTo(CurveFilterSectionItemKey other)
    {
      if (IsAnyMissingInjection(other))
        return CompareIsMissingInjection(other);

      var otherFloatValue = ((CurveFilterSectionItemFloatKey)other).Value;
      var firstValueIsNull = this.Value == null;
      var secondValueIsNull = otherFloatValue == null;
      if (!firstValueIsNull && !secondValueIsNull)
      {
        if (this.Value.Value > otherFloatValue.Value)
          return 1;
        if (this.Value.Value < otherFloatValue.Value)
          return -1;
        return 0;
      }

      if (firstValueIsNull && secondValueIsNull)
        return 0;

      if (!firstValueIsNull)
        return 1;

      return -1;
    }

    public override string ToString()
    {
      if (IsMissingInjection)
        return MissingInjectionDisplayString;
      // Uses float.ToString with the current culture, so the decimal separator follows the machine
      // settings.
      return IsMissingValue ? string.Empty : this.Value.ToString();
    }
  }
}
