/*
 * Keeps affinity points in an ordered collection and derives from it the count and the parallel
 * concentration and response arrays of points whose curve markers are marked included. Every point
 * needs a non-null Curve, since each of those members reads Curve.Markers.Included.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class AffinityPointCollection : Collection<AffinityPoint>
    {
        public int NoIncludedPoints
        {
            get
            {
                var numberIncludedPoints = 0;
                for (var i = 0; i <= Count - 1; i++)
                {
                    if (this[i].Curve.Markers.Included)
                    {
                        numberIncludedPoints++;
                    }
                }
                return numberIncludedPoints;
            }
        }

        public void AddRange(IEnumerable<AffinityPoint> collection)
        {
            if (collection == null)
            {
                throw new System.ArgumentNullException(nameof(collection));
            }

            foreach (var i in collection)
            {
                Add(i);
            }
        }

        public void Sort()
        {
            // ToList materializes the ordered copy before Clear, because the deferred query would
            // otherwise enumerate the already emptied collection; OrderBy is stable, so points
            // equal in both keys keep their relative order.
            var list = this.OrderBy(p => p.MolarConcentration).ThenBy(p => p.Response).ToList();
            Clear();
            AddRange(list);
        }

        public double[] CreateIncludedMolarConcentrationArray()
        {
            var molarConcentrationList = new List<double>();
            for (var i = 0; i <= Count - 1; i++)
            {
                if (this[i].Curve.Markers.Included)
                {
                    molarConcentrationList.Add(this[i].MolarConcentration);
                }
            }
            return molarConcentrationList.ToArray();
        }

        /// <summary>
        /// Uses the same filter and order as the concentration array, so index i of both arrays is
        /// the same point; each float response is widened to double.
        /// </summary>
        public double[] CreateIncludedResponseArray()
        {
            var responseList = new List<double>();
            for (var i = 0; i <= Count - 1; i++)
            {
                if (this[i].Curve.Markers.Included)
                {
                    responseList.Add(this[i].Response);
                }
            }
            return responseList.ToArray();
        }
    }
}
