/*
 * Creates a new immobilization cycle template and fills its command list with a clone of each of
 * this template's commands, in the same order.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
        public object Clone()
        {
            ImmobilizationCycleTemplate newImmobilizationCycleTemplate = new ImmobilizationCycleTemplate();
            foreach (var command in CommandList)
            {
                newImmobilizationCycleTemplate.CommandList.Add(command.Clone());
            }

            return newImmobilizationCycleTemplate;
        }
    }
}
