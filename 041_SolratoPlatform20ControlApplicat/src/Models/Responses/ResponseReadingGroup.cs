/*
 * Holds the stored readings of one group next to readout copies built from them. Add fills both
 * lists together, so the same index points at the same reading.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Responses
{
    /// <summary>
    /// The readouts saved together (one per selected curve), with the stored entities behind them.
    /// </summary>
    public class ResponseReadingGroup : IEnumerable<CurveResponseReading>
    {
        private readonly List<CurveResponseReading> _readings = new List<CurveResponseReading>();

        internal List<ResponseReading> Entities { get; } = new List<ResponseReading>();

        /// <summary>
        /// Null when the group is empty.
        /// </summary>
        public CurveResponseReading LastReading => _readings.LastOrDefault();

        internal void Add(ResponseReading entity)
        {
            Entities.Add(entity);
            // A reading without a curve gets a null curve name; the response time is NaN because
            // stored readings keep none.
            _readings.Add(new CurveResponseReading(entity.Curve?.CurveName, entity.Name, entity.AlignmentValue, double.NaN, entity.ResponseValue));
        }

        public IEnumerator<CurveResponseReading> GetEnumerator()
        {
            return _readings.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
