namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{
    /// <summary>
    /// Application type context the model is used for.
    /// </summary>
    public enum PredictionModelApplicationType
    {
        /// <summary>
        /// General type.
        /// </summary>
        Default,
        /// <summary>
        /// Binding level screen type.
        /// </summary>
        BindingLevelScreen,
        /// <summary>
        /// Affinity screen type.
        /// </summary>
        AffinityScreen
    }
}
