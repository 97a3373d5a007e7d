/*
 * Concentration units, None (0) through cells_per_ml (14); values follow declaration order, so
 * reordering members changes them.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public enum ConcentrationUnitDataModelType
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
        cells_per_ml,
    }
}
