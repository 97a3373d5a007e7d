/*
 * Choice of normal and GxP item sets, converted to GxPItemsModeDal for paged folder queries.
 */
namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager
{
    public enum GxPItemsMode
    {
        BothNormalAndGxP,
        NormalOnly,
        GxpOnly,
        GxpAndTools
    }
}
