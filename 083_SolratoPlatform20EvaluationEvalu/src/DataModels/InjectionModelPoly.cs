/*
 * Presents a Poly injection as up to five named sub-injections, A to E, taken in the order of the
 * base class's sub-injection list. The constructor rejects a type other than Poly and a
 * sub-injection count outside 3 to 5. A, B and C are always filled. D and E become empty
 * placeholders when fewer sub-injections exist. A dictionary then lets callers ask for any of the
 * five by name, or use None for the last one actually present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  internal class InjectionModelPoly : InjectionModel, IInjectionModelPoly
  {
    /// <summary>
    /// Holds all five names, including empty placeholders, so lookups for A to E never miss. Any
    /// other name throws KeyNotFoundException.
    /// </summary>
    private readonly IReadOnlyDictionary<NamedSubInjectionType, ISubInjectionData> _subInjectionMap;

    public InjectionModelPoly(IReadOnlyCollection<InjectDataDataModel> subInjections, ICollection<IUserDefinedVariable> userDefinedVariables, InjectionTypeAndIndexModel injectionTypeAndIndexModel) : base(subInjections, userDefinedVariables, injectionTypeAndIndexModel)
    {
      if (injectionTypeAndIndexModel!.InjectionType != InjectionDataModelType.Poly)
      {
        throw new ArgumentException("The injection type must be Poly.", nameof(userDefinedVariables));
      }

      // Allowed sizes are 3, 4 and 5, which match the three fixed and two optional named slots
      // below.
      if (subInjections.Count != 3 && subInjections.Count != 4 && subInjections.Count != 5)
      {
        throw new ArgumentException("The Poly injection must have three, four, or five sub injections.", nameof(subInjections));
      }

      if (InjectionType != InjectionDataModelType.Poly)
      {
        throw new ArgumentException("The sub injection types must be Poly.", nameof(subInjections));
      }

      // Positions are read from AllSubInjections, so the named slots follow the base class's
      // order.
      var all = AllSubInjections.Count;

      A = new SubInjectionData(AllSubInjections.ElementAt(0));
      B = new SubInjectionData(AllSubInjections.ElementAt(1));
      C = new SubInjectionData(AllSubInjections.ElementAt(2));
      // With 3 sub-injections, D and E are both placeholders. With 4, only E is.
      D = all <= 3 ? new EmptySubInjectionData() : new SubInjectionData(AllSubInjections.ElementAt(3));
      E = all <= 4 ? new EmptySubInjectionData() : new SubInjectionData(AllSubInjections.ElementAt(4));

      // Built once in the constructor and never changed, so it always matches the A to E
      // properties.
      _subInjectionMap = new Dictionary<NamedSubInjectionType, ISubInjectionData>
      {
        { NamedSubInjectionType.A, A },
        { NamedSubInjectionType.B, B },
        { NamedSubInjectionType.C, C },
        { NamedSubInjectionType.D, D },
        { NamedSubInjectionType.E, E }
      };
    }

    public ISubInjectionData A { get; }
    
    public ISubInjectionData B { get; }
    
    public ISubInjectionData C { get; }

    public ISubInjectionData D { get; }

    public ISubInjectionData E { get; }

    public ISubInjectionData SubInjectionData(NamedSubInjectionType namedSubInjection)
    {
      // None resolves to the last present sub-injection, e.g. D when there are four.
      var key = namedSubInjection != NamedSubInjectionType.None ? namedSubInjection : GetLastNamedSubInjection();
      return _subInjectionMap[key];
    }

    /// <summary>
    /// Counts from AllSubInjections: 5 present gives index 4, which is converted to a name.
    /// </summary>
    private NamedSubInjectionType GetLastNamedSubInjection()
    {
      return (AllSubInjections.Count - 1).ToNamedSubInjection();
    }
  }
}
