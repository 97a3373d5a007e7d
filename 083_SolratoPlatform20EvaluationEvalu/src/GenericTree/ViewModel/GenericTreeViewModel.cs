/*
 * Holds the root nodes that the generic tree view binds to.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.ViewModel
{
    public class GenericTreeViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Stores the list reference passed to the constructor. Its items are not copied, and the
        /// property itself never changes after construction.
        /// </summary>
        public List<IGenericTreeNode> RootObjectNodes { get; }

        public GenericTreeViewModel(List<IGenericTreeNode> rootNodes)
        {
            RootObjectNodes = rootNodes;
        }
    }
}
