/*
 * Template form of the boundary settings: a mode, an ordered list of boundaries and three integer
 * setting indices.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Template
{
    public class BoundariesTemplateModel
    {
        public BoundariesMode BoundariesMode { get; set; }
        /// <summary>
        /// Created empty by the constructor and not replaceable from outside, so callers fill this
        /// same list, as the mapper does with AddRange.
        /// </summary>
        public List<BoundaryTemplateModel> Boundaries { get; private set; }
        public int SlopeSettingIndex { get; set; }
        public int SlowDissociationSettingIndex { get; set; }
        public int RLargerThanRmaxSettingIndex { get; set; }

        public BoundariesTemplateModel()
        {
            Boundaries = new List<BoundaryTemplateModel>();

        }
    }
}
