/*
 * Wraps a MainModel and derives a window-title suffix from its evaluation name.
 */
using Solrato.Platform20.Evaluation.MainBusiness.Models;

namespace Solrato.Platform20.Evaluation.Models
{
    internal class ShellModel
    {
        public MainModel MainModel { get; }
        /// <summary>
        /// For example, "Run1" yields " - Run1", while a null or empty name yields "".
        /// </summary>
        public string Title => string.IsNullOrEmpty(MainModel.EvaluationName)
            ? string.Empty
            : " - " + MainModel.EvaluationName;

        public ShellModel(MainModel mainModel)
        {
            MainModel = mainModel;
        }
    }
}
