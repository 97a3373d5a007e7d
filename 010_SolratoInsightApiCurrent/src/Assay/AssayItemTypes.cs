/*
 * Four on/off flags choosing which item kinds a search includes; each flag is false unless set.
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class AssayItemTypes
    {
        public bool Run { get; set; }
        public bool RunMethod { get; set; }
        public bool Evaluation { get; set; }
        public bool EvaluationMethod { get; set; }
    }
}
