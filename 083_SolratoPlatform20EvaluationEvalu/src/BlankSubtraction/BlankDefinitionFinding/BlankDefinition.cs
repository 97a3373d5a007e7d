/*
 * Holds one blank definition identified by run, channel and cycle, with a replaceable key;
 * subclasses can report exclusion and release references through Clear.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    public class BlankDefinition
    {
        public int Run { get; }

        public int Channel { get; }

        public int Cycle { get; }

        public BlankDefinitionKey BlankDefinitionKey { get; set; }

        /// <summary>
        /// Excluded blank definitions are not returned as matching blank definition.
        /// </summary>
        public virtual bool IsExcluded
        {
            // The base definition is never excluded, so it is always eligible for matching.
            get
            {
                return false;
            }
        }

        public BlankDefinition(int run, int channel, int cycle, BlankDefinitionKey blankDefinitionKey)
        {
            Run = run;
            Channel = channel;
            Cycle = cycle;
            BlankDefinitionKey = blankDefinitionKey;
        }

        public virtual void Clear()
        {
            // Only the key is released; run, channel and cycle are get-only and stay.
            this.BlankDefinitionKey = null;
        }
    }
}
