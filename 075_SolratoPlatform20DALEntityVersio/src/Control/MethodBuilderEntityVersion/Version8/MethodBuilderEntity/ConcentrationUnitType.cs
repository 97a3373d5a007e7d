/*
 * Names concentration units by position: None is 0, uM is 1, and so on up to Percent at 12.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    public enum ConcentrationUnitType
    {
        None,
        uM,
        ug_per_ml,
        g_per_l,
        ng_per_ml,
        mM,
        nM,
        mg_per_ml,
        M,
        pM,
        pg_per_ml,
        Unit,
        Percent
    }
}
