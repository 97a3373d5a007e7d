/*
 * Uses the same unit names and order as the method builder ConcentrationUnitType, so values 0 to
 * 12 match.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    public enum ConcentrationUnitTypeDal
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
