/*
 * Supplies a curve's value for one injection variable at one injection key, along with whether the
 * variable is numeric and how it should be formatted. ValueFor passes the curve through five
 * lookup groups in a fixed order: general, base, dual A, dual B and ABA. Each group answers only
 * the variables in its own switch and returns a private sentinel for the rest, so the first group
 * that knows the variable decides the result, even when that result is null. A variable that no
 * group knows raises NotImplementedException. Equality and hashing use the variable and the
 * injection key.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
  public class InjectVariableSource : ICurvePointSource
  {
    /// <summary>
    /// The 14 variables listed here are the same 14 held in NumericColumnTypes, so numeric
    /// variables get NoRounding and all others get Text; a new numeric variable has to be added to
    /// both lists.
    /// </summary>
    public ValueFormatType ValueFormatType
    {
      get
      {
        switch (InjectVariable)
        {
          case InjectVariableType.Concentration:
          case InjectVariableType.MolecularWeight:
          case InjectVariableType.ContactTime:
          case InjectVariableType.DissociationTime:
          case InjectVariableType.PreAnalyteContactTime:
          case InjectVariableType.MixRatio:
          case InjectVariableType.FlowRate:
          case InjectVariableType.Dilution:
          case InjectVariableType.ConcentrationA:
          case InjectVariableType.MolecularWeightA:
          case InjectVariableType.ContactTimeA:
          case InjectVariableType.ConcentrationB:
          case InjectVariableType.MolecularWeightB:
          case InjectVariableType.ContactTimeB:
            return ValueFormatType.NoRounding;
          default:
            return ValueFormatType.Text;
        }
      }
    }

    public InjectionTypeAndIndexModel Inject { get; }
    public InjectVariableType InjectVariable { get; }
    /// <summary>
    /// Linear search over the 14-entry NumericColumnTypes array.
    /// </summary>
    public bool IsNumeric => NumericColumnTypes.Contains(InjectVariable);


    public InjectVariableSource(InjectionTypeAndIndexModel inject, InjectVariableType injectVariable)
    {
      // Builds a new key from the passed key's type and index, so this source does not share the
      // caller's instance; a null inject throws NullReferenceException here.
      Inject = new InjectionTypeAndIndexModel(inject.InjectionType, inject.Index);
      InjectVariable = injectVariable;
    }

    public object ValueFor(ICurveModel curve)
    {
      if (curve == null) { throw new ArgumentNullException("curve"); }

      // Each result is compared by reference with the sentinel, so a null from a group (for
      // example, when there is no model at this key) is returned as the value and the search
      // stops.
      var value = ValueForGeneral(curve);
      if (value != ValueNotFound) { return value; }

      value = ValueForBase(curve);
      if (value != ValueNotFound) { return value; }

      value = ValueForDualA(curve);
      if (value != ValueNotFound) { return value; }

      value = ValueForDualB(curve);
      if (value != ValueNotFound) { return value; }

      value = ValueForAba(curve);
      if (value != ValueNotFound) { return value; }

      // Reached only when the variable appears in none of the five group switches.
      throw new NotImplementedException("Unknown type " + InjectVariable + "");
    }

    private object ValueForGeneral(ICurveModel curve)
    {
      switch (InjectVariable)
      {
        case InjectVariableType.Concentration:
          return GetConcentration(curve);
        
        case InjectVariableType.SckConcentration:
          return GetSckConcentrations(curve);

        case InjectVariableType.Position:
          return GetPositionOrNull(curve, Inject);

        case InjectVariableType.PlateIdentity:
          return GetPlateIdentityOrNull(curve, Inject);

        case InjectVariableType.ContactTime:
          return GetContactTimeOrNull(curve, Inject);

        default:
          return ValueNotFound;
      }
    }

    private object ValueForBase(ICurveModel curve)
    {
      // With a null model, every case below yields null through ?. rather than the sentinel.
      var model = GetInjection(curve, Inject);

      switch (InjectVariable)
      {
        case InjectVariableType.Solution:
          return model?.SolutionFromTypePattern();

        case InjectVariableType.InjectionType:
          return model?.InjectionType;

        case InjectVariableType.ControlType:
          return model?.ControlTypeFromTypePatternOrNull();

        case InjectVariableType.MolecularWeight:
          return model?.MolecularWeightFromTypePattern();

        case InjectVariableType.DissociationTime:
          return model?.DissociationTime;

        case InjectVariableType.MixSolution:
          return model?.MixSolution;

        case InjectVariableType.MixRatio:
          return model?.MixFraction;

        case InjectVariableType.FlowRate:
          return model?.FlowRate;

        case InjectVariableType.Dilution:
          return model?.Dilution;

        default:
          return ValueNotFound;
      }
    }

    private object ValueForDualA(ICurveModel curve)
    {
      // The as-cast gives null for a missing or non-dual model, so the A-side variables then
      // return null.
      var dual = GetDualOrNull(curve, Inject);

      switch (InjectVariable)
      {
        case InjectVariableType.ConcentrationA:
          return dual?.A.Concentration;

        case InjectVariableType.SolutionA:
          return dual?.A.Solution;

        case InjectVariableType.ControlTypeA:
          return dual?.A.ControlType;

        case InjectVariableType.MolecularWeightA:
          return dual?.A.MolecularWeight;

        case InjectVariableType.ContactTimeA:
          return dual?.A.ContactTime;

        case InjectVariableType.PositionA:
          return dual?.A.Position;

        case InjectVariableType.PlateIdentityA:
          return dual?.A.PlateIdentity;

        default:
          return ValueNotFound;
      }
    }

    private object ValueForDualB(ICurveModel curve)
    {
      // Same lookup as the A side; a non-dual model gives null for every B-side variable.
      var dual = GetDualOrNull(curve, Inject);

      switch (InjectVariable)
      {
        case InjectVariableType.ConcentrationB:
          return dual?.B.Concentration;

        case InjectVariableType.SolutionB:
          return dual?.B.Solution;

        case InjectVariableType.ControlTypeB:
          return dual?.B.ControlType;

        case InjectVariableType.MolecularWeightB:
          return dual?.B.MolecularWeight;

        case InjectVariableType.ContactTimeB:
          return dual?.B.ContactTime;

        case InjectVariableType.PositionB:
          return dual?.B.Position;

        case InjectVariableType.PlateIdentityB:
          return dual?.B.PlateIdentity;

        default:
          return ValueNotFound;
      }
    }

    private object ValueForAba(ICurveModel curve)
    {
      // Null unless the model at this key is an ABA model, in which case its flanking and
      // pre-analyte fields are read.
      var aba = GetAbaOrNull(curve, Inject);

      switch (InjectVariable)
      {
        case InjectVariableType.PreAnalyteSolution:
          return aba?.AbaFlankingSolution;

        case InjectVariableType.PreAnalyteContactTime:
          return aba?.AbaPreAnalyteContactTime;

        case InjectVariableType.FlankingPosition:
          return aba?.AbaFlankingPosition;

        case InjectVariableType.FlankingPlateIdentity:
          return aba?.AbaFlankingPlateIdentity;

        default:
          return ValueNotFound;
      }
    }

    private static readonly InjectVariableType[] NumericColumnTypes =
    {
      InjectVariableType.Concentration,
      InjectVariableType.ConcentrationA,
      InjectVariableType.ConcentrationB,
      InjectVariableType.MolecularWeight,
      InjectVariableType.MolecularWeightA,
      InjectVariableType.MolecularWeightB,
      InjectVariableType.ContactTime,
      InjectVariableType.ContactTimeA,
      InjectVariableType.ContactTimeB,
      InjectVariableType.DissociationTime,
      InjectVariableType.PreAnalyteContactTime,
      InjectVariableType.MixRatio,
      InjectVariableType.FlowRate,
      InjectVariableType.Dilution
    };

    private static IInjectionModel GetInjection(ICurveModel curve, InjectionTypeAndIndexModel type)
    {
      return curve.Injections.GetInjectionModel(type);
    }

    private static IInjectionModelDual GetDualOrNull(ICurveModel curve, InjectionTypeAndIndexModel type)
    {
      return curve.Injections.GetInjectionModel(type) as IInjectionModelDual;
    }

    private static IInjectionModelAba GetAbaOrNull(ICurveModel curve, InjectionTypeAndIndexModel type)
    {
      return curve.Injections.GetInjectionModel(type) as IInjectionModelAba;
    }

    /// <summary>
    /// Type patterns are tried in order and never match null, so a missing model falls to default.
    /// An ABA model is checked before the common interface, so a model that implements both reports
    /// the ABA contact time. Dual models give null; their contact times are read through
    /// ContactTimeA and ContactTimeB.
    /// </summary>
    private static short? GetContactTimeOrNull(ICurveModel curve, InjectionTypeAndIndexModel type)
    {
      var model = curve.Injections.GetInjectionModel(type);

      switch(model)
      {
        case IInjectionModelAba aba:
          return aba.ContactTime;
        case IInjectionModelCommon common:
          return common.ContactTime;
        case IInjectionModelDual dual:
        default:
          return null;
      }
    }

    /// <summary>
    /// Private marker type, so no value returned by a model can be mistaken for "not handled by
    /// this group".
    /// </summary>
    private class ValueNotFoundType
    {
    }

    private static readonly ValueNotFoundType ValueNotFound = new ValueNotFoundType();

    /// <summary>
    /// A single value is returned only when exactly one distinct sub-injection concentration exists.
    /// Zero or several distinct concentrations give null; a single null concentration also gives null.
    /// </summary>
    private float? GetConcentration(ICurveModel curve)
    {
      // Expects a model at Inject; a missing model throws NullReferenceException. Example:
      // concentrations [2, 2, 2] give 2, and [2, 3] give null.
      var distinctConcentration = curve.Injections.GetInjectionModel(Inject).SubInjectionConcentrations.Distinct().ToList();

      if (distinctConcentration.Count == 1)
      {
        return distinctConcentration.First();
      }

      return null;
    }

    private string GetSckConcentrations(ICurveModel curve)
    {
      // Each sub-injection concentration is formatted without rounding, or becomes "N/A" when
      // null. One entry gives the value directly followed by the unit, so a formatted "5" with
      // unit "u" gives "5u". Several entries are joined by two spaces, with the unit in brackets,
      // as in "5  N/A [u]". No entries leave the empty string.
      var sckConc = curve.Injections.GetInjectionModel(Inject).SubInjectionConcentrations.Select(conc => conc.HasValue ? Formatter.WithNoRounding(conc.Value) : "N/A").ToList();
      var result = string.Empty;
      if (sckConc.Count == 1)
      {
        result += $"{sckConc[0]}{curve.ConcentrationUnitAsString}";
      }
      else if (sckConc.Count > 1)
      {
        result = string.Join("  ", sckConc);
        result += $" [{curve.ConcentrationUnitAsString}]";
      }
      return result;
    }

    /// <summary>
    /// ABA models hold one position. Common models join their sub-injection positions with ", ".
    /// Dual or missing models give null, because dual sides are read through PositionA and
    /// PositionB.
    /// </summary>
    private static string GetPositionOrNull(ICurveModel curve, InjectionTypeAndIndexModel type)
    {
      var model = curve.Injections.GetInjectionModel(type);

      switch (model)
      {
        case IInjectionModelAba aba:
          return aba.Position;
        case IInjectionModelCommon common:
          return string.Join(", ", common.SubInjectionPositions);
        case IInjectionModelDual dual:
        default:
          return null;
      }
    }

    /// <summary>
    /// Same dispatch as GetPositionOrNull, applied to plate identities.
    /// </summary>
    private static string GetPlateIdentityOrNull(ICurveModel curve, InjectionTypeAndIndexModel type)
    {
      var model = curve.Injections.GetInjectionModel(type);

      switch (model)
      {
        case IInjectionModelAba aba:
          return aba.PlateIdentity;
        case IInjectionModelCommon common:
          return string.Join(", ", common.SubInjectionPlateIdentities);
        case IInjectionModelDual dual:
        default:
          return null;
      }
    }

    protected bool Equals(InjectVariableSource other)
    {
      if (other == null)
      {
        return false;
      }

      // Equality of the injection key is left to InjectionTypeAndIndexModel's own Equals.
      return InjectVariable == other.InjectVariable && Equals(Inject, other.Inject);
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

      // Requires an exact type match, so a subclass instance never equals a base instance, even
      // with equal fields.
      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((InjectVariableSource)obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Multiplying by 397 and XOR-ing with the key's hash mixes both fields; unchecked lets the
        // product wrap instead of throwing. It uses the same two fields as Equals.
        return ((int)InjectVariable) * 397 ^ (Inject != null ? Inject.GetHashCode() : 0);
      }
    }
  }
}
