/*
 * One constant Rmax entry tied to a fitting model by its identifier string, holding the value in
 * response units and in Daltons plus an applied flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        #region Properties

        public string FittingModelIdentifier { get; set; }

        public double ConstantRmaxResponseUnit { get; set; }
        
        public double ConstantRmaxDalton { get; set; }

        public bool IsApplied { get; set; }

        #endregion
    }
}
