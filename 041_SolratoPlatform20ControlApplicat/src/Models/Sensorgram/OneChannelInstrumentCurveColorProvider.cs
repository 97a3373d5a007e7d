/*
 * Colors curves from single-channel instruments with a fixed table. The public method turns a flow
 * cell number and an optional reference cell into an enum value through a converter, and the
 * private overload looks that value up. Values missing from the table raise an exception instead
 * of getting a fallback color.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public static class OneChannelInstrumentCurveColorProvider
    {
        /// <summary>
        /// Holds 21 entries: the six plain flow cells plus every pair of a higher cell minus a
        /// lower one up to six. Some colors repeat: Primary006 serves Fc2Minus1 and Fc5Minus2,
        /// Primary007 serves Fc3 and Fc6Minus2, and Primary010 serves Fc6Minus1 and Fc6Minus5. A
        /// color therefore doesn't identify a single curve, and editing one entry may not change a
        /// unique curve.
        /// </summary>
        private static readonly Dictionary<OneChannelInstrumentFlowCell, ChartColor> CurveColorTable = new Dictionary<OneChannelInstrumentFlowCell, ChartColor>
                                                                                          {
                                                                                              {OneChannelInstrumentFlowCell.Fc1, ChartColor.Primary005},
                                                                                              {OneChannelInstrumentFlowCell.Fc2, ChartColor.Primary002},
                                                                                              {OneChannelInstrumentFlowCell.Fc3, ChartColor.Primary007},
                                                                                              {OneChannelInstrumentFlowCell.Fc4, ChartColor.Primary003},
                                                                                              {OneChannelInstrumentFlowCell.Fc5, ChartColor.Primary009},
                                                                                              {OneChannelInstrumentFlowCell.Fc6, ChartColor.Primary001},
                                                                                              {OneChannelInstrumentFlowCell.Fc2Minus1, ChartColor.Primary006},
                                                                                              {OneChannelInstrumentFlowCell.Fc3Minus1, ChartColor.Primary004},
                                                                                              {OneChannelInstrumentFlowCell.Fc4Minus1, ChartColor.Primary000},
                                                                                              {OneChannelInstrumentFlowCell.Fc5Minus1, ChartColor.Primary008},
                                                                                              {OneChannelInstrumentFlowCell.Fc6Minus1, ChartColor.Primary010},
                                                                                              {OneChannelInstrumentFlowCell.Fc3Minus2, ChartColor.Tertiary006},
                                                                                              {OneChannelInstrumentFlowCell.Fc4Minus2, ChartColor.Tertiary001},
                                                                                              {OneChannelInstrumentFlowCell.Fc5Minus2, ChartColor.Primary006},
                                                                                              {OneChannelInstrumentFlowCell.Fc6Minus2, ChartColor.Primary007},
                                                                                              {OneChannelInstrumentFlowCell.Fc4Minus3, ChartColor.Tertiary003},
                                                                                              {OneChannelInstrumentFlowCell.Fc5Minus3, ChartColor.Tertiary005},
                                                                                              {OneChannelInstrumentFlowCell.Fc6Minus3, ChartColor.Tertiary000},
                                                                                              {OneChannelInstrumentFlowCell.Fc5Minus4, ChartColor.Tertiary004},
                                                                                              {OneChannelInstrumentFlowCell.Fc6Minus4, ChartColor.Tertiary007},
                                                                                              {OneChannelInstrumentFlowCell.Fc6Minus5, ChartColor.Primary010}
                                                                                          };

        /// <summary>
        /// The reference cell is passed on unchanged, so a null reference and a real reference can
        /// map to different table entries.
        /// </summary>
        public static ChartColor GetCurveColor(int flowCell, int? referenceFlowCell)
        {
            return GetCurveColor(OneChannelInstrumentFlowCellConverter.GetOneChannelInstrumentFlowCell(flowCell, referenceFlowCell));
        }

        private static ChartColor GetCurveColor(OneChannelInstrumentFlowCell flowCell)
        {
            ChartColor curveColor;
            if (CurveColorTable.TryGetValue(flowCell, out curveColor))
            {
                return curveColor;
            }
            // Any enum value without an entry ends here, and the exception reaches callers such as
            // CurveColorProvider, which do not catch it.
            throw new ArgumentOutOfRangeException("flowCell");
        }
    }
}
