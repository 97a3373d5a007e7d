/*
 * A predefined evaluation method file: a name, a description and the method content held as one
 * string.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.PredefinedEvaluationMethod
{
    public class PredefinedEvaluationMethodFileEntity
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string MethodContent { get; set; }
    }
}
