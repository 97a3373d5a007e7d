/*
 * Numbers commands and assay steps by type: commands get consecutive 1-based identifiers and
 * matching names per type, while a new assay step gets one more than the highest identifier
 * already used by steps of its type.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public static class IdHandler
    {
        /// <summary>
        /// Updates all command indexes and names
        /// </summary>
        internal static void UpdateAllCommandNameIdentifier(List<BaseCommand> commandList)
        {
            // GroupBy keeps list order inside each group, so [Wash, Wait, Wash] gives the first
            // Wash 1, the Wait 1 and the second Wash 2, each name being the type text, a space and
            // that number.
            foreach (var commandGroup in commandList.GroupBy(x => x.CommandType))
            {
                var index = 0;

                foreach (var command in commandGroup)
                {
                    index ++;
                    command.NameIdentifier = index;
                    command.Name = BaseCommand.TypeToString(commandGroup.Key) + " " + index.ToString();
                }
            }
        }

        internal static int GenerateAssayStepIndex(AssayStepCollection assayStepList, AssayStepType type, out string name)
        {
            var assayStepsOfSameType = new List<AssayStep>();

            // Only top-level steps and their direct ChildSteps are searched; deeper descendants
            // are not.
            foreach (var step in assayStepList.ToList())
            {
                if (step.AssayStepType == type)
                {
                    assayStepsOfSameType.Add(step);
                }

                if (step.ChildSteps != null)
                {
                    assayStepsOfSameType.AddRange(step.ChildSteps.Where(childStep => childStep.AssayStepType == type));
                }
            }

            var assayStep = assayStepsOfSameType.OrderByDescending(x => x.NameIdentifier).FirstOrDefault();

            if (assayStep == null)
            {
                name = AssayStep.TypeToString(type) + " 1";
                return 1;
            }

            // Gaps are not reused: existing identifiers 1 and 4 give 5 and a name ending in " 5".
            var index = assayStep.NameIdentifier + 1;
            name = AssayStep.TypeToString(type) + " " + index;
            return index;
        }

        /// <summary>
        /// Generates the name identifier for an AssayStep
        /// </summary>
        /// <param name="assayStepList"> </param>
        /// <param name="assayStepType"></param>
        /// <returns></returns>
        public static int GenerateNameIdentifier(AssayStepCollection assayStepList, AssayStepType assayStepType)
        {
            // The name is computed but dropped; only the index is returned.
            string name;
            return GenerateAssayStepIndex(assayStepList, assayStepType, out name);
        }
    }
}
