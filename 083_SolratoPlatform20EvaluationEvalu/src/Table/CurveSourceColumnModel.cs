/*
 * Holds what the table needs for one column: the point source, its stored entity, its column
 * group, an optional injection, and a cell value provider built from the source.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class CurveSourceColumnModel
    {
        public ICurvePointSource Source { get; }
        public CurveSourceEntity Entity { get; }
        public ColumnGroupType ColumnGroup { get; }
        public InjectionTypeAndIndexModel Inject { get; }
        public CellValueProvider CellValueProvider { get; }
        public bool IsNumeric { get; }

        public CurveSourceColumnModel(CurveSourceEntity entity, ColumnGroupType columnType, ICurvePointSource source) : this(entity, columnType, null, source)
        {
        }

        public CurveSourceColumnModel(CurveSourceEntity entity, ColumnGroupType columnType, InjectionTypeAndIndexModel inject, ICurvePointSource source)
        {
            Entity = entity;
            ColumnGroup = columnType;
            Inject = inject;
            Source = source;
            // The lambda closes over the source and casts each value to IComparable. Every value
            // the source returns for a curve must therefore be comparable or null.
            CellValueProvider = new CellValueProvider((ICurveModel c) => (IComparable)source.ValueFor(c));
            IsNumeric = source.IsNumeric;
        }

        /// <summary>
        /// Only the sources are compared; entity, group and injection play no part.
        /// </summary>
        public bool RepresentsSameColumn(CurveSourceColumnModel other)
        {
            return Source.Equals(other.Source);
        }
    }
}
