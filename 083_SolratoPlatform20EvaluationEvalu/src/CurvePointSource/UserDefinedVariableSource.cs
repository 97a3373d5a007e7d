/*
 * Supplies a curve's value for one named user-defined variable at one injection key. IsNumeric is
 * fixed when the source is built and only drives formatting. ValueFor asks the curve's injections
 * for the variable by name and key and returns its numerical or text value, or null when the curve
 * has no such variable. Equality covers the key, the name and the numeric flag.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
  public class UserDefinedVariableSource : ICurvePointSource
  {
    public InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; }
    public string Name { get; }
    public bool IsNumeric { get; }

    public ValueFormatType ValueFormatType => IsNumeric ? ValueFormatType.NoRounding : ValueFormatType.Text;

    /// <summary>
    /// Takes the variable's Key as the name and its IsNumericalValue as the numeric flag.
    /// </summary>
    public UserDefinedVariableSource(UserDefinedVariableModel userDefinedVariableModel)
      : this(userDefinedVariableModel.InjectionTypeAndIndexModel, userDefinedVariableModel.UserDefinedVariable.Key, userDefinedVariableModel.UserDefinedVariable.IsNumericalValue)
    {
    }

    public UserDefinedVariableSource(InjectionTypeAndIndexModel injectionTypeAndIndexModel, string name, bool isNumeric)
    {
      InjectionTypeAndIndexModel = injectionTypeAndIndexModel;
      Name = name;
      IsNumeric = isNumeric;
    }

    public object ValueFor(ICurveModel curve)
    {
      var userDefinedVariable = curve.Injections.UserDefinedVariable(Name, InjectionTypeAndIndexModel);
      if (userDefinedVariable == null) { return null; }
      // Chooses by the stored variable's own flag, not by this source's IsNumeric, so the two can
      // differ when the curve's variable disagrees with the one used at construction.
      return userDefinedVariable.IsNumericalValue ? userDefinedVariable.NumericalValue : userDefinedVariable.TextValue;
    }

    protected bool Equals(UserDefinedVariableSource other)
    {
      if (other == null)
      {
        return false;
      }

      return Equals(InjectionTypeAndIndexModel, other.InjectionTypeAndIndexModel) && string.Equals(Name, other.Name) && IsNumeric.Equals(other.IsNumeric);
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((UserDefinedVariableSource)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Combines the key, name and flag hashes with 397 multipliers; unchecked lets overflow
        // wrap.
        return (((InjectionTypeAndIndexModel != null ? InjectionTypeAndIndexModel.GetHashCode() : 0) * 397) ^ (Name != null ? Name.GetHashCode() : 0)) * 397 ^ IsNumeric.GetHashCode();
      }
    }
  }
}
