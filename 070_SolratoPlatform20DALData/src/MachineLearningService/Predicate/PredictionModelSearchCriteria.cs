using System;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningService.Predicate
{
    /// <summary>
    ///     Search criteria for Prediction Model
    /// </summary>
    public class PredictionModelSearchCriteria
    {
        /// <summary>
        ///     Binding Level ScreenType Filter Criteria
        /// </summary>
        public BooleanFilterCriteria<PredictionModel> BindingLevelScreenTypeCriteria { get; }

        /// <summary>
        ///     Affinity Screen Type Filter criteria
        /// </summary>
        public BooleanFilterCriteria<PredictionModel> AffinityScreenTypeCriteria { get; }

        /// <summary>
        ///     Name within both Name and Desc Criteria
        /// </summary>
        public SingleDataPointFilterCriteria<PredictionModel, string> NameDescriptionCriteria { get; }

        /// <summary>
        ///     Initializes a new instance of the PredictionModelSearchCriteria class.
        /// </summary>
        public PredictionModelSearchCriteria()
        {
            // Each screen-type filter matches one ApplicationType value and starts selected, so a
            // fresh criteria object keeps both binding level and affinity models unless a caller
            // clears the flag.
            BindingLevelScreenTypeCriteria =
                new BooleanFilterCriteria<PredictionModel>(r => r.ApplicationType == PredictionModelApplicationType.BindingLevelScreen, true);
            AffinityScreenTypeCriteria =
                new BooleanFilterCriteria<PredictionModel>(r => r.ApplicationType == PredictionModelApplicationType.AffinityScreen, true);
            // Matches when the search text is found in either the name or the description. A model
            // with a null Description reaches the second Contains only when the name does not
            // match.
            NameDescriptionCriteria =
                new SingleDataPointFilterCriteria<PredictionModel, string>((predictionModel, name) => predictionModel.Name.Contains(name) || predictionModel.Description.Contains(name), true);
        }

        /// <summary>
        ///     Binding Level Screen Type Criteria
        /// </summary>
        public bool IsBindingLevelScreenTypeCriteriaIncluded
        {
            // The flag is stored on the filter object itself, so setting it here and setting
            // Selected on the criteria property change the same state.
            get { return BindingLevelScreenTypeCriteria.Selected; }
            set { BindingLevelScreenTypeCriteria.Selected = value; }
        }

        /// <summary>
        ///     Affinity Level Screen Type Criteria
        /// </summary>
        public bool IsAffinityScreenTypeCriteriaIncluded
        {
            get { return AffinityScreenTypeCriteria.Selected; }
            set { AffinityScreenTypeCriteria.Selected = value; }
        }

        /// <summary>
        ///     Name Description Criteria
        /// </summary>
        public bool IsNameDescriptionCriteriaIncluded
        {
            get { return NameDescriptionCriteria.Selected; }
            set { NameDescriptionCriteria.Selected = value; }
        }

        /// <summary>
        ///     Builds the expression from the specified criteria
        /// </summary>
        /// <returns>Prediction Models criteria expression</returns>
        public PredicateExpression<PredictionModel> BuidExpression()
        {
            // The three filters are joined with the & operator of the predicate types, so a model
            // must pass every filter that takes part in the expression.
            return BindingLevelScreenTypeCriteria
                & AffinityScreenTypeCriteria
                & NameDescriptionCriteria;
        }
    }
}
