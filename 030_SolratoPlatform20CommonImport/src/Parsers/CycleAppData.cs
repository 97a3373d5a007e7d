/*
 * Resolves app data values for one cycle from an injections element. An injection is found by its
 * injectionName attribute, and a variable inside it by a name ending in the mapped suffix. The
 * value comes from a constant, then a per-cycle parameter of the application method, then a
 * per-assay-step, per-cycle value in the XML, tried in that order. Lookups that find nothing
 * return null, but a matched variable without a usable isVariable element throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Solrato.Platform20.Common.Import.Reader;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal sealed class CycleAppData
    {
        private readonly Reader.ApplicationMethod _applicationMethod;
        private readonly short _cycleNumber;
        private readonly string _assayStepName;
        private readonly XElement _injectionsElement;

        /// <summary>
        /// Suffixes are matched against the end of a variableName attribute, not the whole name; a
        /// type missing here makes GetTextValue return null.
        /// </summary>
        private static readonly IReadOnlyDictionary<AppDataVariableType, string> VariableTypeToVariableNameMap = new Dictionary<AppDataVariableType, string>
        {
            { AppDataVariableType.ContactTime, "cont_time" },
            { AppDataVariableType.ContactTimeB, "cont_time2" },
            { AppDataVariableType.DissociationTime, "diss" },
            { AppDataVariableType.MixFraction, "mixWi_fraction" },
            { AppDataVariableType.SampleAContactTime, "SampA_pre_contact_time" },
            { AppDataVariableType.SampleAName, "SampA_name" },
            { AppDataVariableType.SampleAPosition, "SampA_pos" },
            { AppDataVariableType.InjectAndEluteDepositionSolution, "depos_sol" },
            { AppDataVariableType.InjectAndEluteDepositionVolume, "depos_vol" },
            { AppDataVariableType.InjectAndEluteAnalyteSolution, "solution" },
            { AppDataVariableType.InjectAndEluteWashSolution, "wash_sol" },
            { AppDataVariableType.InjectAndEluteEluentSolution, "recov_sol" },
            { AppDataVariableType.InjectAndEluteIncubationTime, "incub_time" },
            { AppDataVariableType.InjectAndEluteDepositionPosition, "depos_pos" },
            { AppDataVariableType.InjectAndEluteEluentPosition, "recov_pos" },
            { AppDataVariableType.InjectAndEluteWashPosition, "wash_pos" },
        };

        public CycleAppData(Reader.ApplicationMethod applicationMethod, short cycleNumber, string assayStepName, XElement injectionsElement)
        {
            _applicationMethod = applicationMethod;
            _cycleNumber = cycleNumber;
            _assayStepName = assayStepName;
            _injectionsElement = injectionsElement;
        }

        public InjectionPurpose GetInjectionPurpose(string injectionName)
        {
            // The name ABA counts as Aba before any XML lookup; otherwise a missing injection or
            // injectionPurpose element falls through to Normal.
            if (string.Equals(injectionName, "ABA", StringComparison.Ordinal))
            {
                return InjectionPurpose.Aba;
            }

            var injectionElement = GetInjectionElement(injectionName);
            var injectionPurposeString = injectionElement?.Element("injectionPurpose")?.Value ?? string.Empty;
            switch (injectionPurposeString)
            {
                case "BufferInjection":
                    return InjectionPurpose.Aba;
                case "CoInject":
                    return InjectionPurpose.Dual;
                default:
                    return InjectionPurpose.Normal;
            }
        }

        public string GetTextValue(AppDataVariableType variableType, string injectionName)
        {
            if (!VariableTypeToVariableNameMap.TryGetValue(variableType, out var variableName))
            {
                return null;
            }

            var injectionElement = GetInjectionElement(injectionName);
            if (injectionElement == null)
            {
                return null;
            }

            // Needs at least one character other than a digit or underscore right before the
            // underscore and suffix, then the end of the name: for diss, inj_diss matches, but
            // inj2_diss and diss do not. Only the first match in document order is used.
            var regex = new Regex("[^0-9_]+_" + variableName + "$");
            var variablesElement = injectionElement.Element("variables");
            var variableElement = variablesElement?.Elements("variable")
                .Select(e => new { name = e.Attribute("variableName")?.Value, element = e })
                .Where(t => !string.IsNullOrEmpty(t.name))
                .FirstOrDefault(t => regex.IsMatch(t.name))?.element;
            if (variableElement == null)
            {
                return null;
            }

            // The cast throws if isVariable is absent and accepts XML boolean text; a constant
            // variable returns its constantValue text, or null if it has none.
            var isVariable = (bool)variableElement.Element("isVariable");
            if (!isVariable)
            {
                return variableElement.Element("constantValue")?.Value;
            }

            // The parameter key is the injection's commandName followed by the full variable name;
            // with no commandName, only the variable name remains.
            var parameterName = injectionElement.Attribute("commandName")?.Value + variableElement.Attribute("variableName")?.Value;
            var parameterValue = _applicationMethod?.GetParameterValue(_cycleNumber, parameterName);
            // Only for the sample name, an empty result is retried with the Buffer parameter of
            // the same cycle.
            if (string.IsNullOrEmpty(parameterValue) && variableType == AppDataVariableType.SampleAName)
            {
                parameterValue = _applicationMethod?.GetParameterValue(_cycleNumber, "Buffer");
            }

            if (!string.IsNullOrEmpty(parameterValue))
            {
                return parameterValue;
            }

            // With no parameter value, falls back to the assaySteps entry for this cycle's assay
            // step, then to its variableValue whose cycleNumber attribute equals the invariant
            // text of the cycle; cycle 3 matches cycleNumber="3" but not "03".
            var assayStepsElement = variableElement.Element("assaySteps");
            var assayStepElement = assayStepsElement?.Elements("assayStep").FirstOrDefault(e => string.Equals(e.Attribute("assayStepName")?.Value, _assayStepName, StringComparison.Ordinal));
            if (assayStepElement == null)
            {
                return null;
            }

            var variableValueElement = assayStepElement.Elements("variableValue")
                .FirstOrDefault(e => string.Equals(e.Attribute("cycleNumber")?.Value, _cycleNumber.ToString(CultureInfo.InvariantCulture), StringComparison.Ordinal));
            return variableValueElement?.Value;
        }

        public short? GetNumericValue(AppDataVariableType variableType, string injectionName)
        {
            // Null when the text is missing or is not a whole number in the short range: 120 gives
            // 120, while 12.5 and 70000 give null.
            return short.TryParse(GetTextValue(variableType, injectionName), NumberStyles.Integer, CultureInfo.InvariantCulture, out var shortValue) ? shortValue : null;
        }

        private XElement GetInjectionElement(string injectionName)
        {
            // Blank names find nothing; otherwise the first injection with an ordinally equal
            // injectionName is used.
            if (string.IsNullOrWhiteSpace(injectionName))
            {
                return null;
            }

            return _injectionsElement.Elements("injection").FirstOrDefault(e => string.Equals(e.Attribute("injectionName")?.Value, injectionName, StringComparison.Ordinal));
        }
    }
}
