/*
 * Exposes an affinity-only factory by handing each call to the wider evaluation item model factory
 * given to the constructor. It keeps no state besides that reference.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

// ReSharper disable once CheckNamespace


namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class AffinityEvaluationItemModelFactory : IAffinityEvaluationItemModelFactory
    {
        private readonly IEvaluationItemModelFactory _evaluationItemModelFactory;

        public AffinityEvaluationItemModelFactory(IEvaluationItemModelFactory evaluationItemModelFactory)
        {
            _evaluationItemModelFactory = evaluationItemModelFactory;
        }

        /// <summary>
        /// The Rmax control model comes entirely from the wrapped factory; nothing is added or
        /// checked here.
        /// </summary>
        public KineticsAffinityModel CreateAffinityRmaxControlEvaluationItemModel()
        {
            return _evaluationItemModelFactory.CreateAffinityRmaxControlEvaluationItemModel();
        }
    }
}
