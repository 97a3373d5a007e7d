/*
 * Picks the brush for one injection segment of a sensorgram curve. It finds the method step whose
 * name matches the curve's cycle step and expands that step's command list so each command appears
 * once per injection it produces. It then takes the command at the segment's injection index and
 * colors it by the command's positioning group. With no matching step it returns the default well
 * color. If the index falls outside the expanded list, it falls back to the injection-type color
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using InjectionType = Solrato.Platform20.DAL.Entity.Models.InjectionType;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public sealed class MethodSegmentColorProvider : ISegmentColorProvider
    {
        /// <summary>
        /// Commands in this set expand to zero entries, so they take no slot when injection indexes
        /// are mapped to commands.
        /// </summary>
        private static readonly HashSet<CommandType> CommandsWithoutInjection = new HashSet<CommandType>
        {
            CommandType.Wait
        };

        public MethodSegmentColorProvider(Method method, IGroupColorProvider colorProvider)
        {
            Method = method ?? throw new ArgumentNullException(nameof(method));
            ColorProvider = colorProvider ?? throw new ArgumentNullException(nameof(colorProvider));
        }

        private Method Method { get; }

        private IGroupColorProvider ColorProvider { get; }

        public Brush GetSegmentColor(CurveModel curve, InjectSegmentModel segment, IEnumerable<InjectSegmentModel> injectionsInjectSegments)
        {
            // Only the first step with a matching name is used; later steps with the same name are
            // ignored.
            var step = Method.AllStepsRecursively().FirstOrDefault(s => s.Name == curve.Curve.Cycle.StepName);
            if (step == null)
            {
                return ResourceFinder.GetBrush(WellColor.DefaultWellColor.ToString());
            }

            // The segments are materialized once because they are read during inflation and passed
            // on in the fallback.
            var injectSegmentList = injectionsInjectSegments.ToList();
            var inflatedCommandList = InflateCommandListToMatch(step.CycleTemplate.CommandList, injectSegmentList);
            // InjectIndex is treated as 1-based. For example, [Wait, LigandTestInject with surface
            // wash, Other] expands to [TestInject, TestInject, Other], so index 3 maps to Other.
            // An index of 0 or one past the end yields null and reaches the fallback.
            if (inflatedCommandList.ElementAtOrDefault(segment.InjectIndex - 1) is var cmd && cmd != null)
            {
                var colorString = ColorProvider.GetColorFor(cmd.PositioningGroup).ToString();
                return ResourceFinder.GetBrush(colorString);
            }

            return InjectionTypeSegmentColorProvider.Instance.GetSegmentColor(curve, segment, injectSegmentList);
        }

        private static List<BaseCommand> InflateCommandListToMatch(List<BaseCommand> list, IEnumerable<InjectSegmentModel> injectionsInjectSegments)
        {
            return list
                .SelectMany(cmd => Enumerable.Repeat(cmd, GetInflationNumber(cmd, injectionsInjectSegments)))
                .ToList();
        }

        private static int GetInflationNumber(BaseCommand cmd, IEnumerable<InjectSegmentModel> injectionsInjectSegments)
        {
            if (CommandsWithoutInjection.Contains(cmd.CommandType))
            {
                return 0;
            }
            else if (cmd is SolventCorrectionClassicCommand scCommand)
            {
                // A classic solvent correction command takes one slot per solution in its cycle.
                return scCommand.NumberOfSolutionsPerCycle;
            }
            else if (cmd is LigandTestInjectCommand testInjectCommand)
            {
                return testInjectCommand.UseSurfaceWash ? 2 : 1;
            }
            else if (cmd is LigandAimForImmobilizationCommand)
            {
                // Counts distinct ligand injection indexes: ligand segments with indexes 1, 1 and
                // 2 give 2 slots.
                return injectionsInjectSegments.Where(x => x.InjectType == InjectionType.Ligand).Select(x => x.InjectIndex).Distinct().Count();
            }

            return 1;
        }
    }
}
