using System.Windows.Media;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    /// <summary>
    /// An image object that may or may not be included in the report setup tool.
    /// </summary>
    public class SelectableImageModel : SelectableItemModel
    {
        /// <summary>
        /// Creates a selectable image model from a selectable item entitiy and an image.
        /// </summary>
        /// <param name="imageItem">The item entity being added.</param>
        /// <param name="image">The image to be shown in the view.</param>
        public SelectableImageModel(SelectableItemEntity imageItem, ImageSource image) : base(imageItem)
        {
            // The image is only for display in the view; selection still comes from the wrapped
            // entity.
            Image = image;
        }

        /// <summary>
        /// Get the result status image.
        /// </summary>
        public ImageSource Image { get; }
    }
}
