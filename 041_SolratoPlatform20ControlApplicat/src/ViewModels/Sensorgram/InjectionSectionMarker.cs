/*
 * Represents an injection as a coloured X range on the sensorgram with a multi-line tooltip. The
 * constructor stores the range and brush and calls GenerateToolTip once. GenerateToolTip builds
 * the text from the injection type, the series-8 flag, the inject segment parts, their metadata
 * and the dilution factor. How the parts are read depends on the injection type: ABA splits
 * details across parts 0 and 1, regeneration lists each part under a letter, and every other type
 * uses part 0 only. GenerateInjectMetaDataValue turns each metadata entry into display text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Media;
using Solrato.Platform20.Common.Instrument;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.Control.Common.Formatters;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    internal class InjectionSectionMarker : IChartSectionMarker
    {
        public string Tooltip { get; }

        public double X1 { get; }

        public double X2 { get; }

        public Brush Color { get; }

        /// <summary>
        /// The tooltip is built here once, and Tooltip has no setter, so later changes to the part
        /// models do not alter the text.
        /// </summary>
        internal InjectionSectionMarker(double x1, double x2, InjectionType injectionType, Brush color,
                                        List<InjectSegmentPartModel> injectSegmentPartModels,
                                        ConcentrationUnitType concentrationUnitType, float? dilutionFactor,
                                        bool isSeries8InstrumentType)
        {
            X1 = x1;
            X2 = x2;
            Color = color;
            Tooltip = GenerateToolTip(isSeries8InstrumentType, injectSegmentPartModels, injectionType, concentrationUnitType, dilutionFactor);
        }

        private string GenerateToolTip(bool isSeries8InstrumentType, List<InjectSegmentPartModel> injectSegmentPartModels, InjectionType injectionType, ConcentrationUnitType concentrationUnitType, float? dilutionFactor)
        {
            StringBuilder sb = new StringBuilder();

            // The text starts with the formatted injection type and a blank line, then a channel
            // note when the series-8 flag is set.
            sb.AppendLine(InjectionTypeFormatter.Format(injectionType));
            sb.AppendLine();

            if (isSeries8InstrumentType)
            {
                sb.AppendLine("First included channel");
            }

            // A null or empty part list skips all part details, leaving only the header lines and
            // the dilution line.
            if (injectSegmentPartModels != null && injectSegmentPartModels.Count > 0)
            {
                switch (injectionType)
                {
                    // For an ABA injection, part 0 is reported as the flanking solution and
                    // carries the concentration, while part 1 supplies the solution and molecular
                    // weight.
                    case InjectionType.Aba:
                        if (!string.IsNullOrEmpty(injectSegmentPartModels[0]?.Solution))
                        {
                            sb.AppendLine($"Flanking solution: {injectSegmentPartModels[0].Solution}");
                        }

                        if (injectSegmentPartModels.Count > 1)
                        {
                            if (!string.IsNullOrEmpty(injectSegmentPartModels[1]?.Solution))
                            {
                                sb.AppendLine($"Solution: {injectSegmentPartModels[1].Solution}");
                            }
                        }
                        if (injectSegmentPartModels[0]?.Concentration != null)
                        {
                            // The unit enum is cast by underlying value to the positioning
                            // ConcentrationUnit before formatting, and the number uses the current
                            // culture.
                            sb.AppendLine($"Concentration: {injectSegmentPartModels[0].Concentration.Value.ToString(CultureInfo.CurrentCulture)} {ConcentrationFormatter.TypeToString((Solrato.Platform20.Common.Positioning.ConcentrationUnit)concentrationUnitType)}");
                        }

                        if (injectSegmentPartModels.Count > 1)
                        {
                            if (injectSegmentPartModels[1]?.MolecularWeight != null)
                            {
                                sb.AppendLine($"Molecular weight: {injectSegmentPartModels[1].MolecularWeight.Value.ToString(CultureInfo.CurrentCulture)} Da");
                            }
                        }

                        // Part 1's metadata is printed only when part 0 has none. The loop after
                        // the switch prints part 0's list, so ABA metadata comes from part 0 if it
                        // has entries, otherwise from part 1.
                        if (injectSegmentPartModels.Count > 1 && !injectSegmentPartModels[0].InjectMetaDataList.Any())
                        {
                            foreach (var injectMetaData in injectSegmentPartModels[1].InjectMetaDataList)
                            {
                                if (!string.IsNullOrEmpty(injectMetaData.Value))
                                {
                                    sb.AppendLine($"{injectMetaData.Key}: {GenerateInjectMetaDataValue(injectMetaData)}");
                                }
                            }
                        }

                        break;
                    case InjectionType.Regeneration:
                        // 65 is the character code of 'A', so parts are labelled A, B, C and so on
                        // in list order. A null part still uses up a letter and adds a blank line.
                        int index = 65;
                        foreach (InjectSegmentPartModel injectSegment in injectSegmentPartModels)
                        {
                            if (!string.IsNullOrEmpty(injectSegment?.Solution))
                            {
                                sb.AppendLine($"Solution {Convert.ToChar(index)}: {injectSegment.Solution}");
                            }
                            if (injectSegment?.Concentration != null)
                            {
                                sb.AppendLine($"Concentration {Convert.ToChar(index)}: {injectSegment.Concentration.Value.ToString(CultureInfo.CurrentCulture)} {ConcentrationFormatter.TypeToString((Solrato.Platform20.Common.Positioning.ConcentrationUnit)concentrationUnitType)}");
                            }
                            if (injectSegment?.MolecularWeight != null)
                            {
                                sb.AppendLine($"Molecular weight {Convert.ToChar(index)}: {injectSegment.MolecularWeight.Value.ToString(CultureInfo.CurrentCulture)} Da");
                            }

                            sb.AppendLine();
                            index++;
                        }

                        break;
                    default:
                        if (!string.IsNullOrEmpty(injectSegmentPartModels[0]?.Solution))
                        {
                            sb.AppendLine($"Solution: {injectSegmentPartModels[0].Solution}");
                        }

                        if (injectSegmentPartModels[0]?.MixFraction != null)
                        {
                            sb.AppendLine($"Mix solution: {injectSegmentPartModels[0].MixSolution}");
                            // The first number is 100 minus MixFraction, so a MixFraction of 30
                            // gives "Ratio: 70:30".
                            sb.AppendLine($"Ratio: {(100 - injectSegmentPartModels[0].MixFraction).ToString()}:{injectSegmentPartModels[0].MixFraction.Value.ToString()}");
                        }

                        if (injectSegmentPartModels[0]?.Concentration != null)
                        {
                            sb.AppendLine($"Concentration: {injectSegmentPartModels[0].Concentration.Value.ToString(CultureInfo.CurrentCulture)} {ConcentrationFormatter.TypeToString((Solrato.Platform20.Common.Positioning.ConcentrationUnit)concentrationUnitType)}");
                        }

                        if (injectSegmentPartModels[0]?.MolecularWeight != null)
                        {
                            sb.AppendLine($"Molecular weight: {injectSegmentPartModels[0].MolecularWeight.Value.ToString(CultureInfo.CurrentCulture)} Da");
                        }

                        break;
                }

                // Runs for every injection type and reads part 0 without a null check, so part 0
                // and its metadata list must be non-null here. Entries with a null or empty value
                // are skipped.
                foreach (var injectMetaData in injectSegmentPartModels[0].InjectMetaDataList)
                {
                    if (!string.IsNullOrEmpty(injectMetaData.Value))
                    {
                        sb.AppendLine($"{injectMetaData.Key}: {GenerateInjectMetaDataValue(injectMetaData)}");
                    }
                }
            }

            // The dilution line is added whenever a factor is given, even when there are no parts.
            if (dilutionFactor != null)
            {
                sb.AppendLine($"Dilution: {dilutionFactor.Value.ToString(CultureInfo.CurrentCulture)}");
            }
            return sb.ToString();
        }

        /// <summary>
        /// String values are returned unchanged, and Number values are parsed with the invariant
        /// culture and reformatted in the current one. A blank number or any other value type gives
        /// an empty string. A Number value that is not a valid invariant float makes float.Parse
        /// throw a FormatException, which escapes through GenerateToolTip to the constructor.
        /// </summary>
        private static string GenerateInjectMetaDataValue(InjectMetaData injectMetaData)
        {
            if (injectMetaData.ValueType == InjectMetaData.InjectMetadataTypes.String)
            {
                return injectMetaData.Value;
            }

            if (injectMetaData.ValueType == InjectMetaData.InjectMetadataTypes.Number)
            {
                // in case a number is formatted for instance dependend on decimal point convention (1.2 vs. 1,2)
                //  it can be that '1.2' is formatted as '1,2' and tried to be converted. Therefore we use InvariantCulture here:
                return string.IsNullOrWhiteSpace(injectMetaData.Value)
                           ? ""
                           : float.Parse(injectMetaData.Value, NumberFormatInfo.InvariantInfo).ToString(CultureInfo.CurrentCulture);
            }

            return "";
        }
    }
}
