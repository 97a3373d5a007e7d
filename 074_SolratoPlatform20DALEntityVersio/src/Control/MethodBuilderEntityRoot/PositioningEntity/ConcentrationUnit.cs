/*
 * Concentration units, covering molar, mass-per-volume, count, unit and percent forms; None has
 * value zero and is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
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
