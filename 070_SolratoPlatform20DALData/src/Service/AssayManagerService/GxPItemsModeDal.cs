/*
 * Selects which items to include: normal, GxP, both, or GxP with tools.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService
{
    public enum GxPItemsModeDal
    {
        BothNormalAndGxP = 0,
        NormalOnly = 1,
        GxpOnly = 2,
        GxpAndTools = 3,
    }
}
