/*
 * Concentration units with explicit numbers 0 to 12 that fix each stored value, so reordering
 * members in source changes nothing; None is 0 and therefore the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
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
        pg_per_ml = 10,
        Unit = 11,
        Percent = 12
    }
}
