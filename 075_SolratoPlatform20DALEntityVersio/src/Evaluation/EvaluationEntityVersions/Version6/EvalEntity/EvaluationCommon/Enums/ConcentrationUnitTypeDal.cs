/*
 * Concentration units; values follow position, from None at 0 to pg_per_ml at 10.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums
{
    public enum ConcentrationUnitTypeDal
    {
        None, uM, ug_per_ml, g_per_l, ng_per_ml, mM, nM, mg_per_ml, M, pM, pg_per_ml
    }
}
