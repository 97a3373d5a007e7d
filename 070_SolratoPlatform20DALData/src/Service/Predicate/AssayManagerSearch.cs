/*
 * Groups one instance each of the run, run-method, evaluation and evaluation-method search
 * criteria, all created in the constructor. The properties are get-only, so callers adjust each
 * criteria object in place rather than replacing it.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Resources.Properties;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class AssayManagerSearch
    {
        public RunSearchCriteria RunSearchCriteria { get; }
        public RunMethodSearchCriteria RunMethodSearchCriteria { get; }
        public EvaluationSearchCriteria EvaluationSearchCriteria { get; }
        public EvaluationMethodSearchCriteria EvaluationMethodSearchCriteria { get; }

        public AssayManagerSearch()
        {
            RunSearchCriteria = new RunSearchCriteria();
            RunMethodSearchCriteria = new RunMethodSearchCriteria();
            EvaluationSearchCriteria = new EvaluationSearchCriteria();
            EvaluationMethodSearchCriteria = new EvaluationMethodSearchCriteria();
        }
    }
}
