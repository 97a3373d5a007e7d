/*
 * Concentration units with implicit values, from None at 0 to Percent at 12; inserting a member
 * shifts every later integer.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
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
