using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.ViewModels
{
    /// <summary>
    /// Shared class for PME and PMG row classes.
    /// </summary>
    public class PmePreviewDataGridRow : PropertyChangedNotifier, IPreviewDataGridRow
    {
        private CompareResult _compareResult;

        /// <summary>
        /// Create an instance of PmePreviewDataGridRow
        /// </summary>
        /// <param name="column1">First column of data</param>
        /// <param name="column2">Second column of data</param>
        /// <param name="column3">Third column of data</param>
        public PmePreviewDataGridRow(string column1, string column2, string column3)
        {
            Column1 = column1;
            Column2 = column2;
            Column3 = column3;
            // FullRow is fixed at construction as the plain concatenation of the three columns,
            // with no separator; "ab"+"c" and "a"+"bc" give the same FullRow.
            FullRow = column1 + column2 + column3;
            _compareResult = CompareResult.None;
        }

        /// <inheritdoc />
        public string Column1 { get; }

        /// <inheritdoc />
        public string Column2 { get; }

        /// <inheritdoc />
        public string Column3 { get; }

        /// <inheritdoc />
        public string FullRow { get; }

        /// <inheritdoc />
        public CompareResult CompareResult
        {
            get => _compareResult;
            set
            {
                // Setting the same value again raises no notification, so bindings are not
                // refreshed needlessly.
                if (_compareResult == value)
                {
                    return;
                }

                _compareResult = value;
                // Only CompareResultColorString is announced; a binding to CompareResult itself is
                // not notified by this setter.
                RaisePropertyChanged(() => CompareResultColorString);
            }
        }

        /// <inheritdoc />
        public string CompareResultColorString => CompareResult.ToColorString();
    }
}
