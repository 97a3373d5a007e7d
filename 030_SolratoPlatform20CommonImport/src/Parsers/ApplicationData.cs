/*
 * Extracts per-cycle injection parameters from an application template. The constructor parses the
 * MethodRunFile XML held in the template and builds an ApplicationMethod from the method lines. If
 * either input or that entry is missing, both fields stay null and every getter returns empty
 * results. For a cycle, its AssayStep metadata selects a block, and that block's cycleId selects a
 * cycle element. The commands in that cycle element are mapped from id to a display name. Each
 * value is found by matching dataItem ids against the command id plus a suffix pattern.
 */
namespace Solrato.Platform20.Common.Import.Parsers
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    using DAL.Entity.Models;

    internal enum InjectionPurpose
    {
        Normal,
        Aba,
        Dual
    }

    internal class ApplicationData
    {
        private readonly XElement _methodRunFileElement;
        private readonly ApplicationMethod _applicationMethod;

        /// <summary>
        /// Null when the constructor returned early, because the method was then never built.
        /// </summary>
        public string Detection => _applicationMethod?.Detection;

        public ApplicationData(XDocument applicationTemplate, IEnumerable<string> applicationMethodLines)
        {
            if (applicationTemplate == null || applicationMethodLines == null) { return; }

            // Takes the value attribute of the first string element keyed MethodRunFile; that
            // attribute holds XML text, parsed below.
            var methodRunFile = applicationTemplate.Root?.Descendants("string")
                .FirstOrDefault(e => string.Equals(e.Attribute("key")?.Value, "MethodRunFile", StringComparison.Ordinal))
                ?.Attribute("value")?.Value;

            if (string.IsNullOrEmpty(methodRunFile)) { return; }

            // XElement.Parse throws on malformed XML, so a bad template fails construction instead
            // of giving empty results.
            _methodRunFileElement = XElement.Parse(methodRunFile);
            _applicationMethod = new ApplicationMethod(applicationMethodLines);
        }

        public ApplicationDataValues GetApplicationDataValues(Cycle cycle)
        {
            return new ApplicationDataValues(
                contactTimes: GetContactTimes(cycle),
                contactTimesB: GetContactTimesB(cycle),
                dissociationTimes: GetDissociationTimes(cycle),
                mixFractions: GetMixFractions(cycle),
                abaInjectionNames: GetAbaInjectionNames(cycle),
                dualInjectionNames: GetDualInjectionNames(cycle),
                sampleAContactTimes: GetSampleAContactTimes(cycle),
                sampleANames: GetSampleANames(cycle),
                sampleAPositions: GetSampleAPositions(cycle)
            );
        }

        /// <summary>
        /// Each pattern is appended to a command id, e.g. id c3 with the dissociation pattern
        /// matches c3Inject_diss, because the letters in between may not be digits or underscores
        /// and the id must end in the suffix.
        /// </summary>
        private InjectionValues GetContactTimes(Cycle cycle) => GetValues(cycle, "[^0-9_]+_cont_time$");
        private InjectionValues GetContactTimesB(Cycle cycle) => GetValues(cycle, "[^0-9_]+_cont_time2$");
        private InjectionValues GetDissociationTimes(Cycle cycle) => GetValues(cycle, "[^0-9_]+_diss$");
        private InjectionValues GetMixFractions(Cycle cycle) => GetValues(cycle, "[^0-9_]+_mixWi_fraction$");
        private InjectionValues GetSampleAContactTimes(Cycle cycle) => GetValues(cycle, "[^0-9_]+_SampA_pre_contact_time$");
        /// <summary>
        /// The Buffer alternative matches a data item id containing "Buffer" directly after the
        /// command name.
        /// </summary>
        private InjectionValues GetSampleANames(Cycle cycle) => GetValues(cycle, "(([^0-9_]+_SampA_name$)|(Buffer))");
        private InjectionValues GetSampleAPositions(Cycle cycle) => GetValues(cycle, "[^0-9_]+_SampA_pos$");

        private string[] GetAbaInjectionNames(Cycle cycle) => GetInjectionNames(cycle, "BufferInjection");
        private string[] GetDualInjectionNames(Cycle cycle) => GetInjectionNames(cycle, "CoInject");

        /// <summary>
        /// Returns the injection names of commands whose purpose text equals the given value
        /// exactly, in document order. The result is empty when there is no run file, method or
        /// matching cycle.
        /// </summary>
        private string[] GetInjectionNames(Cycle cycle, string purpose)
        {
            if (_methodRunFileElement == null || _applicationMethod == null) { return new string[0]; }

            var cycleElement = GetCycleElement(cycle);

            var commandToInjectionMap = CreateCommandToInjectionMap(cycleElement);
            if (commandToInjectionMap == null) { return new string[0]; }

            return cycleElement.Descendants("command")
                .Where(x => string.Equals(x.Element("purpose")?.Value, purpose, StringComparison.Ordinal))
                .Select(x => commandToInjectionMap[x.Attribute("id")?.Value ?? ""])
                .ToArray();
        }

        /// <summary>
        /// Every command in the cycle gets an entry keyed by its injection name; the value is null
        /// when no data item matches.
        /// </summary>
        private InjectionValues GetValues(Cycle cycle, string pattern)
        {
            var dictionary = new Dictionary<string, string>();
            var values = new InjectionValues(dictionary);

            if (_methodRunFileElement == null || _applicationMethod == null) { return values; }

            var cycleElement = GetCycleElement(cycle);

            var commandToInjectionMap = CreateCommandToInjectionMap(cycleElement);
            if (commandToInjectionMap == null) { return values; }

            foreach (var kvp in commandToInjectionMap)
            {
                // Add throws if two commands share both name and nameIdentifier, since they
                // produce the same key.
                dictionary.Add(kvp.Value, GetValue(cycle, kvp.Key, pattern, cycleElement));
            }

            return values;
        }

        /// <summary>
        /// Returns null when no cycle element was found. Values join name and nameIdentifier with a
        /// space, e.g. Inject and 2 give "Inject 2". ToDictionary throws on a repeated or missing
        /// id.
        /// </summary>
        private static Dictionary<string, string> CreateCommandToInjectionMap(XContainer cycleElement)
        {
            return cycleElement?.Descendants("command").ToDictionary(
                x => x.Attribute("id")?.Value,
                x => $"{x.Attribute("name")?.Value} {x.Attribute("nameIdentifier")?.Value}");
        }

        /// <summary>
        /// SingleOrDefault throws if more than one block or cycle element matches.
        /// </summary>
        private XElement GetCycleElement(Cycle cycle)
        {
            var assayStep = cycle.SingleOrDefaultMetadataValue("AssayStep");

            var cycleId = _methodRunFileElement
                .Descendants("block")
                .SingleOrDefault(x => string.Equals(x?.Attribute("name")?.Value, assayStep, StringComparison.Ordinal))
                ?.Element("cycleId")?.Value;

            return _methodRunFileElement.Descendants("cycle").SingleOrDefault(
                x => string.Equals(x.Attribute("cycleid")?.Value, cycleId, StringComparison.Ordinal));
        }

        private string GetValue(Cycle cycle, string commandName, string pattern, XContainer cycleElement)
        {
            // The pattern is not anchored at the start, so the command id may occur anywhere in
            // the data item id.
            var regex = new Regex(commandName + pattern);

            var dataItem = cycleElement.Descendants("dataItem").SingleOrDefault(
                x => regex.IsMatch(x.Attribute("id")?.Value ?? string.Empty));

            if (dataItem == null) { return null; }

            // Any isVariable text other than exactly False, including a missing element, defers to
            // the method's per-cycle parameter value found with the same regex.
            if (!string.Equals(dataItem.Element("isVariable")?.Value, bool.FalseString, StringComparison.Ordinal))
            {
                return _applicationMethod.GetParameterValue(cycle.CycleNumber, regex);
            }

            // A missing value element gives an empty string, unlike the null returned when no data
            // item matched.
            return dataItem.Element("valueItem")?.Element("value")?.Value ?? string.Empty;
        }
    }
}
