/*
 * Orders curve models for display: nulls first, then by curve type with the three sensorgram types
 * ahead of the rest, then by spot flow cell, then by name ignoring case.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class CurveModelComparer : IComparer<CurveModel>
    {
        public static int CurveTypeOrder(CurveType curveType)
        {
            // Sensorgram, SensorgramReferenceSubtracted and SensorgramOther come first, in that order;
            // all other types follow, ranked by numeric value plus 10.
            if (curveType == CurveType.Sensorgram)
                return 1;
            if (curveType == CurveType.SensorgramReferenceSubtracted)
                return 2;
            if (curveType == CurveType.SensorgramOther)
                return 3;
            return ((int)curveType) + 10;
        }
        #region IComparer<CurveModel> Members

        public int Compare(CurveModel x, CurveModel y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            int c;
            unchecked
            {
                // The raw type difference only tests whether the types are equal. When they
                // differ, the ranks from CurveTypeOrder decide; for example, Sensorgram (1)
                // against a type of value 7 (17) gives -16.
                c = (short)((int)x.Curve.CurveType - (int)y.Curve.CurveType);
                if (c != 0)
                    c = CurveTypeOrder(x.Curve.CurveType) - CurveTypeOrder(y.Curve.CurveType);

                if (c == 0)
                    c = (x.Spot?.FlowCell ?? 0) - (y.Spot?.FlowCell ?? 0);

                if (c == 0)
                    c = string.Compare(x.Name ?? "", y.Name ?? "", StringComparison.OrdinalIgnoreCase);
            }

            // Math.Sign reduces the result to -1, 0 or 1.
            return Math.Sign(c);
        }

        #endregion
    }
}
