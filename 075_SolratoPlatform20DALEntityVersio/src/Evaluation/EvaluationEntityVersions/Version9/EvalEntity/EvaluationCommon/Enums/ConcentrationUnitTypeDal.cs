/*
 * Concentration units in two groups, mole per volume and weight per volume. Every unit has an
 * explicit number.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
{
    public enum ConcentrationUnitTypeDal
    {
        None = 0,
        //Mole per volume units
        uM = 1,
        /// <summary>
        /// Values are explicit and not in source order. Each of 1 to 10 is used once, so a new unit
        /// needs an unused number such as 11.
        /// </summary>
        M = 8,
        pM = 9,
        nM = 6,
        mM = 5,

        //Weight per volume units
        ug_per_ml = 2,
        ng_per_ml = 4,
        g_per_l = 3,        
        mg_per_ml = 7,
        pg_per_ml = 10,
    }
}
