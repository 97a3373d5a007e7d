using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	/// <summary>
	/// Generate MDL definitions for dual part command
	/// </summary>
	public class DualPartCommandMdlGenerator : BasicMdlGenerator<DualPartCommand>
	{
		/// <summary>
		/// Constructor for DualPartCommandMdlGenerator
		/// </summary>
		/// <param name="configuration">the method builder configuration</param>
		public DualPartCommandMdlGenerator(ICommandVolumeCalculator<DualPartCommand> configuration) : base(configuration)
		{
		}
		
		/// <summary>
		/// Gets the list of potential variables for the dual part command
		/// </summary>
		/// <param name="command">the command for which the variables are required</param>
		/// <returns>the MDL parameter list</returns>
		public override MdlParameterList GetParameterList(DualPartCommand command)
		{
			// The variables are added in this order, with the contact-time variable first and only
			// when it is variable; any code that reads the parameter list by position depends on
			// this order.
			var parameterList = new MdlParameterList(command);
			if (command.IsContactTimeVariable)
			{
				parameterList.Add("%contactTime$id%");
			}
			parameterList.Add("%vol$id%");
			parameterList.Add("%samplepos$id%");
			parameterList.Add("%predippos$id%");
			// Flow rate and dissociation time are offered as variables only for the contact part
			// of a dual part command; other parts list just the time, volume and position
			// variables.
			if (command.InjectionPart == InjectionPart.A)
			{
				if (command.IsFlowRateVariable)
				{
					parameterList.Add("%flow$id%");
				}
			
				if (command.IsDissociationTimeVariable)
				{
					parameterList.Add("%disstime$id%");
				}
			}
            // GenerateAprog writes no rows for a dual part command, so these variables are listed
            // but never referenced in the program text built here.
            return parameterList;
		}

        /// <summary>
        /// Method generates the APROG instruction tags
        /// </summary>
        /// <param name="args">the command to generate data for</param>
        public override void GenerateAprog(AprogGenerationParameters<DualPartCommand> args)
        {
        }
	}
}
