using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    /// <summary>
    /// Converts between formula point sources and their stored entities, including variable tables
    /// and sort orders. Each individual source is mapped by the injected curve point source mapper.
    /// </summary>
    public class FormulaPointSourceEntityMapper : IFormulaPointSourceEntityMapper
    {
        private readonly ICurvePointSourceEntityMapper _curvePointSourceEntityMapper;

        public FormulaPointSourceEntityMapper(ICurvePointSourceEntityMapper curvePointSourceEntityMapper)
        {
            _curvePointSourceEntityMapper = curvePointSourceEntityMapper;
        }

        public SequentialDataGridSorterLight CreateSorter(IEnumerable<SortOrderEntity> sortOrder)
        {
            // The entity order is kept, and it defines the precedence of the sequential sort.
            return new SequentialDataGridSorterLight(sortOrder.Select(s =>
                                 {
                                     var source = _curvePointSourceEntityMapper.SourceFromEntity(s.Source);
                                     IComparer comparer = new CurveSourceComparer(source);
                                     var sortOrderLight = new SortOrderLight
                                                              {
                                                                  Inverted = s.Inverted,
                                                                  Source = source,
                                                                  Comparer = s.Inverted ? new InvertedComparer(comparer) : comparer
                                                              };
                                     return sortOrderLight;
                                 })
                           .ToList());
        }

        public Dictionary<string, ICurvePointSource> CreateVariableTable(Dictionary<string, CurveSourceEntity> variableTable)
        {
            // Keys (variable names) are copied unchanged, and only the sources are converted.
            return variableTable.ToDictionary(p => p.Key, p => _curvePointSourceEntityMapper.SourceFromEntity(p.Value));
        }

        public FormulaPointSourceEntity CreateFormulaPointSourceEntity(FormulaPointSource formula)
        {
            // This writes into the formula's existing entity and returns that same instance
            // instead of creating a new one. Both the variable table and the sort order are
            // replaced on every call.
            formula.Entity.VariableTable = CreateVariableTableEntity(new ReadOnlyDictionary<string, ICurvePointSource>(formula.VariablesTable));
            formula.Entity.SortOrder = CreateSortOrder(formula.SorterOrder);

            return formula.Entity;
        }

        private Dictionary<string, CurveSourceEntity> CreateVariableTableEntity(ReadOnlyDictionary<string, ICurvePointSource> variablesTable)
        {
             return variablesTable.ToDictionary(p => p.Key, p => _curvePointSourceEntityMapper.EntityFromSource(p.Value));
        }

        private List<SortOrderEntity> CreateSortOrder(SequentialDataGridSorterLight sorter)
        {
            // Only the direction and the source are stored. The comparer is rebuilt from the
            // source when the sorter is recreated in CreateSorter.
            return sorter.SortOrder.Select(sort => new SortOrderEntity
                                  {
                                      Inverted = sort.Inverted,
                                      Source = _curvePointSourceEntityMapper.EntityFromSource(sort.Source)
                                  })
                          .ToList();
        }
    }
}
