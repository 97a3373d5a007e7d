/*
 * Builds the sequence of cycle identifiers by interleaving extra cycles, the with-in settings,
 * into the outer cycle list. The output holds every setting flagged First, then the outer cycles
 * with Every and Distribute insertions between them, then any Distribute insertions still owed,
 * then every setting flagged Last. WithInSetting is mutable scratch state: DistributedTimes is
 * increased here and never reset, so a second call with the same objects starts from the counts
 * left by the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// This class handles the generation of Cycle order (N, A, B, X, ...)
    /// taking into consideration the with-in-settings (numeric, every, distribute, first, last)
    /// </summary>
    class WithInHelper
    {
        public static IList<string> GenerateCycleOrder(IList<string> outerCycleList, IList<WithInSetting> withInSettings)
        {
            var generatedCycleOrderList = new List<string>();

            // With no settings, the result is a copy of the outer list.
            if (withInSettings.Count == 0)
            {
                generatedCycleOrderList.AddRange(outerCycleList);
                return generatedCycleOrderList;
            }

            // Add the first cycle
            foreach (var withInSetting in withInSettings)
            {
                // First settings are placed before any outer cycle, whatever their recurrence
                // type.
                if (withInSetting.First)
                {
                    generatedCycleOrderList.Add(withInSetting.Id);
                }
            }

            // Generate the main cycle order
            GenerateMainCycleOrder(outerCycleList, withInSettings, generatedCycleOrderList);            

            // Take care of the distribute values that did not occur during the main generation
            foreach (var withInSetting in withInSettings)
            {
                if (withInSetting.RecurrenceType == RecurrenceType.Distribute)
                {
                    // Tops up each Distribute setting after the last outer cycle until
                    // DistributedTimes reaches Distribute.
                    while (withInSetting.Distribute > withInSetting.DistributedTimes)
                    {
                        generatedCycleOrderList.Add(withInSetting.Id);
                        withInSetting.DistributedTimes++;
                    }
                }
            }

            // Add the last cycles
            foreach (var withInSetting in withInSettings)
            {
                // Last settings are placed at the very end, after the owed Distribute insertions.
                if (withInSetting.Last)
                {
                    generatedCycleOrderList.Add(withInSetting.Id);
                }
            }

            return generatedCycleOrderList;
        }

        private static void GenerateMainCycleOrder(IList<string> outerCycleList, IList<WithInSetting> withInSettings, List<string> generatedCycleOrderList)
        {
            // Because iteration is incremented after each cycle is added, it is 1-based when the
            // settings are checked.
            var iteration = 0;
            foreach (var cycle in outerCycleList)
            {                
                generatedCycleOrderList.Add(cycle);
                iteration++;
                
                foreach (var withInSetting in withInSettings)
                {
                    if (withInSetting.RecurrenceType == RecurrenceType.Every && withInSetting.Every > 0)
                    {                                                
                        // An Every insertion follows each Every-th cycle except the final one; for
                        // example, cycles A to E with Every 2 give A B X C D X E. An Every setting
                        // with Every 0 or less is never inserted here.
                        if (iteration % withInSetting.Every == 0 && iteration != outerCycleList.Count)
                        {
                            generatedCycleOrderList.Add(withInSetting.Id);
                        }
                    }
                    else if (withInSetting.RecurrenceType == RecurrenceType.Distribute)
                    {
                        // The next target is count / (Distribute + 1) * (DistributedTimes + 1),
                        // rounded half to even. Example: 6 cycles with Distribute 2 give targets
                        // 2, 4 and 6, so the result is A B X C D X E F, and the third target is
                        // skipped once two insertions are done.
                        var distributeOnIteration = Convert.ToInt32(((outerCycleList.Count() / ((float) (withInSetting.Distribute + 1)))) * (withInSetting.DistributedTimes + 1));

                        // A target that rounds to 0, which happens when there are fewer cycles
                        // than slots, inserts right after the current cycle.
                        if (distributeOnIteration == 0 || (iteration % distributeOnIteration == 0 && withInSetting.Distribute > withInSetting.DistributedTimes))
                        {
                            generatedCycleOrderList.Add(withInSetting.Id);
                            withInSetting.DistributedTimes++;
                        }
                    }
                }
            }            
        }
    }

    /// <summary>
    /// Temporary class used during generation of cycle order
    /// </summary>
    class WithInSetting
    {        
        public RecurrenceType RecurrenceType { get; set; }
        
        /// <summary>
        /// Used only when RecurrenceType is Every and the value is greater than zero.
        /// </summary>
        public int Every { get; set; }

        /// <summary>
        /// The total number of insertions wanted for a Distribute setting.
        /// </summary>
        public int Distribute { get; set; }

        public bool First { get; set; }

        public bool Last { get; set; }

        /// <summary>
        /// The identifier added to the output each time this setting is placed.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Running count of Distribute insertions, advanced by both the main pass and the top-up
        /// pass.
        /// </summary>
        public int DistributedTimes { get; set; }
    }
}
