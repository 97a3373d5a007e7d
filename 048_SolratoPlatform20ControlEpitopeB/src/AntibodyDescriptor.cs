/*
 * Description of an antibody solution in get-only properties: a name, an optional molecular
 * weight, dilution and concentration, and optional named custom variable values, which
 * SetChannelData copies onto a command channel.
 */
namespace Solrato.Platform20.Control.EpitopeBinning
{
    using System.Collections.Generic;

    public class AntibodyDescriptor
    {
        public AntibodyDescriptor(string name, double? molecularWeight = null, double? dilution = null, double? concentration = null, List<CustomVariableDescriptor> customVariableDescriptors = null)
        {
            this.Name = name;
            this.MolecularWeight = molecularWeight;
            this.Dilution = dilution;
            this.Concentration = concentration;
            this.CustomVariableDescriptors = customVariableDescriptors;
        }

        public string Name { get; }

        public double? MolecularWeight { get; }

        public double? Dilution { get; }

        public double? Concentration { get; }

        /// <summary>
        /// May be null, in which case SetChannelData leaves the channel's custom variables
        /// untouched.
        /// </summary>
        public List<CustomVariableDescriptor> CustomVariableDescriptors { get; }
    }
}
