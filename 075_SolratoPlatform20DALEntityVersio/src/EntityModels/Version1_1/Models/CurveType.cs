/*
 * Curve kinds keep fixed short codes, so gaps such as 3 to 17 hold no names.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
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
