using ExpRmaxCalcInterfaces = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    /// <summary>
    /// Creates models for execution of affinity tasks
    /// </summary>
    public class AffinityEvaluationItemModelFactory : ExpRmaxCalcInterfaces.IAffinityEvaluationItemModelFactory
    {
        /// <summary>
        /// Every call on this factory is passed on to this instance, which decides what is created
        /// and which items are removed.
        /// </summary>
        private readonly IEvaluationItemModelFactory _evaluationItemModelFactory;

        /// <summary>
        /// Constructor of AffinityEvaluationItemModelFactory class
        /// </summary>
        /// <param name="evaluationItemModelFactory">Factory which creates evaluation item model</param>
        public AffinityEvaluationItemModelFactory(IEvaluationItemModelFactory evaluationItemModelFactory)
        {
            // The argument is stored without a null check, so a null factory only fails later,
            // when either method is called.
            _evaluationItemModelFactory = evaluationItemModelFactory;
        }

        /// <summary>
        /// Creates new affinity rmax control evaluation item model with blank reportables and empty CreatedBy user name
        /// </summary>
        /// <returns>Returns new instance of affinity model</returns>
        public KineticsAffinityBusiness.Settings.KineticsAffinityModel CreateAffinityRmaxControlEvaluationItemModel()
        {
            // The caller gets whatever instance the inner factory returns; this class adds no
            // state or defaults of its own.
            return _evaluationItemModelFactory.CreateAffinityRmaxControlEvaluationItemModel();
        }

        /// <summary>
        /// Removes search results that shouldn't be displayed in the Results List and the Expected Analyte Rmax plot.
        /// </summary>
        /// <param name="kineticsAffinityModel">Instance of kinetics affinity model</param>
        public void RemoveHiddenItem(KineticsAffinityBusiness.Settings.KineticsAffinityModel kineticsAffinityModel)
        {
            // The model is changed in place by the inner factory and nothing is returned, so
            // callers keep using the same instance.
            _evaluationItemModelFactory.RemoveHiddenItem(kineticsAffinityModel);
        }
    }
}
