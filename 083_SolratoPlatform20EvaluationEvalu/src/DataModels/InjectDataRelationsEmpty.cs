/*
 * Stands in as the relations object when no links are tracked: every Add and Replace call is
 * ignored.
 */
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  public class InjectDataRelationsEmpty : IInjectDataRelations
  {
    public void Add(InjectData injectData, InjectDataDataModel injectDataDataModel)
    {
    }

    public void Add(InjectDataDataModel injectDataDataModel, InjectionTypeAndIndexAndSubIndexModel subIndexModel)
    {
    }

    public void Add(InjectionTypeAndIndexAndSubIndexModel subIndexModel, IInjectionModel injectionModel)
    {
    }

    public void Replace(InjectDataDataModel originalInjectDataDataModel, InjectDataDataModel editedInjectDataDataModel)
    {
    }

    /// <summary>
    /// Because the pair is always null, report points built with this object get no injection model
    /// and fall back to their default sub-index values.
    /// </summary>
    public (IInjectionModel injectionModel, InjectionTypeAndIndexAndSubIndexModel subIndexModel) GetModels(InjectData injectData)
    {
      return (null, null);
    }
  }
}
