/*
 * Concentration units with explicit codes, from None at 0 to pg_per_ml at 10, so each name keeps
 * its integer if lines move.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums
{
    public enum ConcentrationUnitTypeDal
    {
        None = 0,
        uM = 1,
        ug_per_ml = 2,
        g_per_l = 3,
        ng_per_ml = 4,
        mM = 5,
        nM = 6,
        mg_per_ml = 7,
        M = 8,
        pM = 9,
        pg_per_ml = 10
    }
}
