/*
 * Maps each heat-map cell outline type to a WPF pen, checked complete at construction, so lookups
 * are simple dictionary reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
    public class BasicOutlinePalette : IOutlinePalette<HeatMapCellOutlineType>
    {
        public BasicOutlinePalette(Dictionary<HeatMapCellOutlineType, Pen> pens)
        {
            // Every defined enum value must have a pen, so GetPen never misses for a defined key;
            // extra keys are allowed.
            if (!Enum.GetValues(typeof(HeatMapCellOutlineType)).Cast<HeatMapCellOutlineType>().All(pens.ContainsKey))
            {
                throw new ArgumentException("Missing one or more mappings");
            }

            Pens = pens;
        }

        private Dictionary<HeatMapCellOutlineType, Pen> Pens { get; }

        public Pen GetPen(HeatMapCellOutlineType key)
        {
            return Pens[key];
        }
    }
}
