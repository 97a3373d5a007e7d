namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    public class ConstantRmaxEntity
    {
        /// <summary>
        /// Identifies which fitting model this Rmax applies to. There is one entry per model in
        /// ConstantRmaxCollection.
        /// </summary>
        public string FittingModelIdentifier { get; set; }

        /// <summary>
        ///  Entered Rmax response (in RU) and used when FixedRmax is true.
        /// </summary>
        public double ConstantRmaxResponseUnit { set; get; }

        /// <summary>
        ///  Entered Rmax response (in Da) and used when FixedRmax.
        /// </summary>
        public double ConstantRmaxDalton { set; get; }

        /// <summary>
        /// When true the ConstantRmaxResponseUnit and ConstantRmaxDalton values are used when Rmax is fixed.
        /// </summary>
        public bool IsApplied { get; set; }
    } 
}
