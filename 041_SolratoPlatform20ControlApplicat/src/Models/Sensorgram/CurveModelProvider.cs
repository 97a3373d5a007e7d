/*
 * Keeps one CurveModel per Curve, so repeated lookups return the same instance along with its
 * cached values, bounds and markers; keys are matched with Curve's own equality.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class CurveModelProvider
    {
        private readonly Dictionary<Curve, CurveModel> Map = new Dictionary<Curve, CurveModel>();

        public CurveModel GetOrCreateModel(Curve curve)
        {
            CurveModel curveModel;
            if (Map.TryGetValue(curve, out curveModel))
            {
            }
            else
            {
                curveModel = new CurveModel(curve);
                Map[curve] = curveModel;
            }

            return curveModel;
        }

        /// <summary>
        /// Lazy: models are created or looked up only as the sequence is enumerated.
        /// </summary>
        public IEnumerable<CurveModel> ToCurveModels(IEnumerable<Curve> curves)
        {
            foreach (var c in curves)
            {
                yield return GetOrCreateModel(c);
            }
        }
    }
}
