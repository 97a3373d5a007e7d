/*
 * Lists concentration units, molar and mass-per-volume mixed. The numbers follow no order of size:
 * nM is 6, M is 8 and pM is 9, so comparing values says nothing about magnitude.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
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
    }
}
