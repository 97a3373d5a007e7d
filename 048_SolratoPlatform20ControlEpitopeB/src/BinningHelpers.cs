/*
 * Extension helpers for binning that copy an antibody description onto a command channel, pick the
 * nth match from a sequence, flatten one level, and order columns for full rows.
 */
namespace Solrato.Platform20.Control.EpitopeBinning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

    internal static class BinningHelpers
    {
        /// <summary>
        /// The four plain values are overwritten even when null. Custom variables are updated only
        /// for names the channel already has, using the first match by name, and unknown names are
        /// ignored.
        /// </summary>
        public static void SetChannelData(this ICommandChannelCycleData channel, AntibodyDescriptor desc)
        {
            channel.SolutionName = desc.Name;
            channel.MolecularWeight = desc.MolecularWeight;
            channel.Dilution = desc.Dilution;
            channel.Concentration = desc.Concentration;

            if (desc.CustomVariableDescriptors is null)
            {
                return;
            }

            foreach (var customVariableDescriptor in desc.CustomVariableDescriptors)
            {
                var cv = channel.CustomVariableValues.FirstOrDefault(x => x.Name == customVariableDescriptor.VariableName);
                if (cv is not null)
                {
                    cv.Value = customVariableDescriptor.Value;
                }
            }
        }

        /// <summary>
        /// n counts from 1, so n of 2 returns the second match; fewer than n matches yields
        /// default(T), which is null for reference types.
        /// </summary>
        public static T GetNth<T>(this IEnumerable<T> commands, Func<T, bool> predicate, int n)
        {
            var list = commands.Where(predicate).ToList();
            if (list.Count < n)
            {
                return default(T);
            }

            return list.Skip(n - 1).First();
        }

        /// <summary>
        /// Returns the items of the enumerable followed by the items that the function yields for each of them
        /// (one level deep).
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> enumerable, Func<T, IEnumerable<T>> function) => enumerable.Concat(enumerable.SelectMany(function));

        /// <summary>
        /// The comparison is strictly less-than, so equal columns return false, while 2 and 5 give
        /// true.
        /// </summary>
        public static bool PrimaryIsMoreSuitableForFullRow(int first, int second) => first < second; // prioritise earlier column in full row
    }
}
