/*
 * Turns curve point sources into table column models. Each source is mapped to its stored entity
 * through the injected mapper, and every result is tagged as a custom column with no injection.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class ColumnsFactory
    {
        private readonly ICurvePointSourceEntityMapper _curvePointSourceEntityMapper;

        public ColumnsFactory(ICurvePointSourceEntityMapper curvePointSourceEntityMapper)
        {
            _curvePointSourceEntityMapper = curvePointSourceEntityMapper;
        }

        /// <summary>
        /// ToList runs the mapper once per source straight away, so later reads of the returned
        /// collection do not call it again.
        /// </summary>
        public IReadOnlyCollection<CurveSourceColumnModel> Create(IReadOnlyCollection<ICurvePointSource> curvePointSources)
        {
            return curvePointSources.Select(Create).ToList().AsReadOnly();
        }

        public CurveSourceColumnModel Create(ICurvePointSource s)
        {
            return new CurveSourceColumnModel(_curvePointSourceEntityMapper.EntityFromSource(s), ColumnGroupType.Custom, s);
        }
    }
}
