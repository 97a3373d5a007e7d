/*
 * Lists units numbered from None at 0 to cells_per_ml at 14. Percent keeps 12, and vp_per_ml and
 * cells_per_ml take 13 and 14.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity
{
    public enum ConcentrationUnit 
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
        Percent,
        vp_per_ml,
        cells_per_ml
    }
}
