/*
 * Exposes any sequence of curve models as an IEnumerableCurveModelCollection by keeping a
 * reference to it. Each enumeration goes to the underlying sequence, so a lazy query runs again
 * and later changes to a backing list show through.
 */
using System.Collections;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class EnumerableCurveModelCollection : IEnumerableCurveModelCollection
    {
        private readonly IEnumerable<ICurveModel> _items;

        public EnumerableCurveModelCollection(IEnumerable<ICurveModel> items)
        {
            _items = items;
        }
        public IEnumerator<ICurveModel> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
