/*
 * Wraps a persisted entity holding two lists of missing parameter names, split by whether each
 * name appears in the initial values table. HasParameters is true when either list has an entry.
 * The constructors either wrap an existing entity or build a new one from copies of the given
 * sequences.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
  public class MissingParametersModel
  {
    private MissingParametersEntity Entity { get; }

    public IReadOnlyCollection<string> ParametersInInitialValuesTable
      => Entity.ParametersInInitialValuesTable;

    public IReadOnlyCollection<string> ParametersNotInInitialValuesTable
      => Entity.ParametersNotInInitialValuesTable;

    public bool HasParameters
      => ParametersInInitialValuesTable.Any() || ParametersNotInInitialValuesTable.Any();

    public MissingParametersModel(MissingParametersEntity entity)
    {
      Entity = entity;
    }

    public MissingParametersModel(IEnumerable<string> parametersInInitialValuesTable, IEnumerable<string> parametersNotInInitialValuesTable)
    {
      // The sequences are copied into new lists, so later changes to the caller's collections do
      // not reach this model.
      Entity = new MissingParametersEntity
      {
        ParametersInInitialValuesTable = parametersInInitialValuesTable.ToList(),
        ParametersNotInInitialValuesTable = parametersNotInInitialValuesTable.ToList()
      };
    }

    public void CopyTo(MissingParametersModel other)
    {
      // The target gets fresh copies that replace its lists rather than merging with them, so
      // later changes to either model do not affect the other.
      other.Entity.ParametersInInitialValuesTable = Entity.ParametersInInitialValuesTable.ToList();
      other.Entity.ParametersNotInInitialValuesTable = Entity.ParametersNotInInitialValuesTable.ToList();
    }

    public static MissingParametersEntity CreateDefaultEntity()
    {
      // Both lists start empty, so HasParameters is false for a default entity.
      return new MissingParametersEntity
      {
        ParametersInInitialValuesTable = new List<string>(),
        ParametersNotInInitialValuesTable = new List<string>()
      };
    }
  }
}
