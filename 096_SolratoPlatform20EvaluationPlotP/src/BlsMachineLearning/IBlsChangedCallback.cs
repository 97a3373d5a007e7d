namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    /// <summary>
    ///The attachments update method used to communicate data changes to the machine learning view model
    /// </summary>
    public interface IBlsChangedCallback
    {
        /// <summary>
        /// Called after code has changed the classification, typically in response to a change within the model.
        /// This is <b>not</b> called in response to changes within the view, as the model will call this own refresh
        /// method when the user makes a change to the view.
        /// </summary>
        void UpdateAfterClassificationsOrAnnotationChange();
    }
}
