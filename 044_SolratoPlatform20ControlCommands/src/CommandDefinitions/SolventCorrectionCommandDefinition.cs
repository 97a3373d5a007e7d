/*
 * Registers the parameters of a classic solvent correction command. Each injection number from 1
 * to MaxNumberOfInjects gets one sample position, active only while NumberOfSolutionsPerCycle is
 * at least that number. Per-cycle fields for that count, the comment and the command names go on
 * the unnumbered sample row. Only the position tokens are passed to SetOrder.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
	public sealed class SolventCorrectionCommandDefinition : ICommandParameterDefiner
	{
	    /// <summary>
	    /// The value is stored unchecked. Zero yields no position parameters, and a negative value
	    /// makes Enumerable.Range throw ArgumentOutOfRangeException when DefineParameters runs.
	    /// </summary>
	    public SolventCorrectionCommandDefinition(int maxNumberOfInjects)
	    {
	        MaxNumberOfInjects = maxNumberOfInjects;
	    }

	    public int MaxNumberOfInjects { get; }
        
	    public void DefineParameters(ICommandParameterBuilder commandBuilder)
		{
            // ToList runs the builder calls at once, in injection order. Each lambda captures its
            // own injNum, so a position's condition sees its own number. For example, with 2
            // solutions per cycle, positions 1 and 2 are active.
            List<IParameterToken<InjectPosition, InjectPosition>> injectPositionParameters = Enumerable.Range(1, MaxNumberOfInjects).Select(injNum =>
            {
                IInjectParameterBuilder inject = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Sample, injNum));
                return inject.PositionWhen(
                    ParameterIds.Position.DisplayName.GetStringWithNumber(injNum),
                    (data) => data.CommandAs<SolventCorrectionClassicCommand>().NumberOfSolutionsPerCycle >= injNum);
            }).ToList();

            IInjectParameterBuilder injectParameterBuilder = commandBuilder.ForInject(PositionRowType.Sample);
            injectParameterBuilder.PerCycle(ParameterIds.NumberOfSolutionsPerCycle, VariableSources.NumberOfSolutionsPerCycle);
            injectParameterBuilder.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            injectParameterBuilder.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            injectParameterBuilder.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);

            // The display order lists only the position tokens; the per-cycle fields registered
            // above are not included in it.
            commandBuilder.SetOrder(injectPositionParameters.ToArray());
        }
	}
}
