/*
 * Lists concentration units; numbers follow declaration, not magnitude: uM is 1, nM 6, M 8, and
 * None, as 0, is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums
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
