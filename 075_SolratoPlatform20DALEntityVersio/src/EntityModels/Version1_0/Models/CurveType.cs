/*
 * Short-backed curve kinds with explicit, non-contiguous codes; casting a value such as 3 or 19
 * gives an unnamed CurveType.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    public enum CurveType : short
    {
        None = 0,
        Sensorgram = 1,
        Temperature = 2,
        Generic = 18,
        Rmin = 21,
        Dip = 22,
        SensorgramReferenceSubtracted = 23,
        SensorgramOther = 24
    }
}
