/*
 * Treats two curve models as the same when their CurveKey values are equal, so LINQ Distinct and
 * hashed sets keep one model per key; two nulls match, but hashing a null throws.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class DistinctKinCurveComparer : IEqualityComparer<KinCurveModel>
    {
        public bool Equals(KinCurveModel x, KinCurveModel y)
        {
            if (x == null && y == null)
                return true;
            if (x == null || y == null)
                return false;
            return x.CurveKey.Equals(y.CurveKey);
        }

        public int GetHashCode(KinCurveModel obj)
        {
            if(obj == null)
                throw new System.ArgumentNullException("obj");
            return obj.CurveKey.GetHashCode();
        }
    }
}
