/*
 * Wraps a prepared DeepEqual comparison between two EvaluationEntityRoot graphs. Assert throws
 * when they differ, while Compare returns the result as a bool.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using DeepEqual;
using DeepEqual.Syntax;

namespace Solrato.Platform20.Evaluation.Services
{
    internal sealed class EvaluationEntityComparer
    {
        private readonly CompareSyntax<EvaluationEntityRoot, EvaluationEntityRoot> _compareSyntax;

        public EvaluationEntityComparer(CompareSyntax<EvaluationEntityRoot, EvaluationEntityRoot> compareSyntax)
        {
            _compareSyntax = compareSyntax;
        }

        public void Assert()
        {
            _compareSyntax.Assert();
        }

        public bool Compare()
        {
            return _compareSyntax.Compare();
        }
    }
}
