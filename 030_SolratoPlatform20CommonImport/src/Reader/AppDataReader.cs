/*
 * Builds the application data for an import from a blr file storage. It reads the
 * "ApplicationTemplate" text from the "AppData" sub-storage and cuts two embedded XML documents
 * out of it: the method run file and the run settings. It loads the method lines from "AppData",
 * or from the "Method" storage when those are absent. Run-file blocks are joined with run-settings
 * blocks to give each assay step its variable values per cycle number, and these are then attached
 * to each cycle's injection commands in an "aprogs" element. The cycle key map is also inverted,
 * and everything is passed to Parsers.AppData with the method's detection text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.Import.Reader
{
    internal static class AppDataReader
    {
        public static Parsers.AppData Read(IBlrFileStorage blrFileStorage,
            IReadOnlyDictionary<CycleKey, IReadOnlyList<short>> cycleKeyToCycleNumbersMap)
        {
            // When there is no "AppData" storage, the template text stays null, both parsed
            // elements become "Empty", and the method is read from the "Method" storage instead.
            IBlrFileStorage appDataStorage = blrFileStorage.GetStorage("AppData");
            string applicationTemplateText = appDataStorage?.GetText("ApplicationTemplate");
            XElement methodRunFileElement = GetMethodRunFileElement(applicationTemplateText);
            XElement runSettingsElement = GetRunSettingsElement(applicationTemplateText);
            ApplicationMethod applicationMethod = GetApplicationMethod(blrFileStorage, appDataStorage);
            XElement variablesElement =
                CreateVariablesElement(cycleKeyToCycleNumbersMap, methodRunFileElement, runSettingsElement);
            // Inverts the map so each cycle number points at its key, e.g. {A:[1,2], B:[3]}
            // becomes {1:A, 2:A, 3:B}; ToDictionary throws ArgumentException if a number is listed
            // under two keys.
            Dictionary<short, CycleKey> cycleKeys = cycleKeyToCycleNumbersMap
                .SelectMany(p => p.Value.Select(n => (n, p.Key))).ToDictionary(t => t.n, t => t.Key);
            return new Parsers.AppData(applicationMethod, variablesElement, cycleKeys, applicationMethod?.Detection);
        }

        /// <summary>
        /// Decides how CreateVariableValueElements steps through a block's value list.
        /// </summary>
        private enum RunOrder
        {
            Step = 0,
            InOrder = 1,
            NotSupported = 2
        }

        /// <summary>
        /// Finds the first `&lt;string key="KEY" value="` entry and cuts it through the next
        /// "/&gt;". The snippet is wrapped in an `&lt;x&gt;` root so it parses as one element.
        /// Returns null when the text is empty, the key or end marker is missing, or the snippet
        /// does not parse.
        /// </summary>
        private static XElement ParseXElement(string allText, string key)
        {
            if (string.IsNullOrEmpty(allText))
            {
                return null;
            }

            string keyText = $"<string key=\"{key}\" value=\"";
            int startIndex = allText.IndexOf(keyText, StringComparison.Ordinal);
            if (startIndex < 0)
            {
                return null;
            }

            int endIndex = allText.IndexOf("/>", startIndex, StringComparison.Ordinal);
            if (endIndex < 0)
            {
                return null;
            }

            // Adding "/>".Length keeps the closing marker in the cut, so the snippet is a complete
            // self-closing element.
            return ParseXElement($"<x>{allText.Substring(startIndex, endIndex - startIndex + "/>".Length)}</x>");
        }

        /// <summary>
        /// Parse failures become null so callers can fall back to an "Empty" element rather than
        /// abort the import.
        /// </summary>
        private static XElement ParseXElement(string text)
        {
            try
            {
                return XElement.Parse(text);
            }
            catch (XmlException)
            {
                return null;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        private static XElement GetMethodRunFileElement(string applicationTemplateText)
        {
            // The value attribute holds XML as escaped text. Reading it through XAttribute
            // unescapes it, and it is then parsed a second time as its own document.
            string methodRunFileText = ParseXElement(applicationTemplateText, "MethodRunFile")?.Descendants("string")
                .FirstOrDefault(e => string.Equals(e.Attribute("key")?.Value, "MethodRunFile", StringComparison.Ordinal))
                ?.Attribute("value")?.Value;
            // An "Empty" element instead of null lets later code call Element() on the result
            // directly, with lookups on it simply finding nothing.
            return string.IsNullOrEmpty(methodRunFileText)
                ? new XElement("Empty")
                : ParseXElement(methodRunFileText) ?? new XElement("Empty");
        }

        private static XElement GetRunSettingsElement(string applicationTemplateText)
        {
            string runSettingsText = ParseXElement(applicationTemplateText, "RunSettings")?.Descendants("string")
                .FirstOrDefault(e => string.Equals(e.Attribute("key")?.Value, "RunSettings", StringComparison.Ordinal))
                ?.Attribute("value")?.Value;
            return string.IsNullOrEmpty(runSettingsText)
                ? new XElement("Empty")
                : ParseXElement(runSettingsText) ?? new XElement("Empty");
        }

        private static ApplicationMethod GetApplicationMethod(IBlrFileStorage blrFileStorage,
            IBlrFileStorage appDataStorage)
        {
            // The method lines in "AppData" take priority. "Method/Method" is used only when the
            // AppData storage is missing or returns no lines. A null result means no
            // ApplicationMethod and no detection.
            string[] lines = appDataStorage?.GetLines("ApplicationMethod") ??
                             blrFileStorage.GetStorage("Method")
                                 ?.GetLines("Method");
            return lines == null ? null : new ApplicationMethod(lines);
        }

        private static XElement CreateVariablesElement(
            IReadOnlyDictionary<CycleKey, IReadOnlyList<short>> cycleKeyToCycleNumbersMap,
            XContainer methodRunFileElement, XContainer runSettingsElement)
        {
            // Built in two stages because the aprogs element groups the assay steps by aprog name.
            XElement assayStepsElement = CreateAssayStepsElement(
                cycleKeyToCycleNumbersMap, methodRunFileElement, runSettingsElement);
            return CreateVariablesElement(assayStepsElement, methodRunFileElement);
        }

        /// <summary>
        /// Matching is case-insensitive. "random", and any text not listed, is treated as
        /// NotSupported, so that block produces no values.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, RunOrder> RunOrderMap =
            new Dictionary<string, RunOrder>(StringComparer.OrdinalIgnoreCase)
            {
                { "step", RunOrder.Step },
                { "inOrder", RunOrder.InOrder },
                { "random", RunOrder.NotSupported }
            };

        private static XElement CreateAssayStepsElement(
            IReadOnlyDictionary<CycleKey, IReadOnlyList<short>> cycleKeyToCycleNumbersMap,
            XContainer methodRunFileElement, XContainer runSettingsElement)
        {
            XName name = "assaySteps";
            // Pairs each run-file block with each run-settings block that has the same (name,
            // blockid) tuple; unmatched blocks are dropped. With no run-file blocks, content is
            // null and an empty assaySteps element results.
            IEnumerable<XElement> content = methodRunFileElement.Element("blocks")?.Elements("block")?.Join(
                runSettingsElement.Element("blocks")?.Elements("block") ?? Array.Empty<XElement>(),
                methodRunFileBlock =>
                    (methodRunFileBlock.Attribute("name")?.Value, methodRunFileBlock.Attribute("blockid")?.Value),
                runSettingsBlock => (runSettingsBlock.Attribute("name")?.Value, runSettingsBlock.Attribute("blockid")?.Value),
                (methodRunFileBlock, runSettingsBlock) =>
                {
                    // Produces one "values" element per variableValues entry, carrying that
                    // entry's name attribute and the generated variableValue children. A settings
                    // block without cycleDataTable yields a step with attributes only.
                    return new XElement("assayStep",
                        new XAttribute("assayStepName", methodRunFileBlock.Attribute("name")?.Value ?? string.Empty),
                        new XAttribute("aprogName", methodRunFileBlock.Element("cycleId")?.Value ?? string.Empty),
                        runSettingsBlock.Element("cycleDataTable")?.Elements("variableValues")?.Select(e =>
                            new XElement("values", e.Attribute("name"),
                                CreateVariableValueElements(cycleKeyToCycleNumbersMap, e.Elements("value").ToArray(),
                                    methodRunFileBlock.Element("repeat")?.Value ?? string.Empty,
                                    methodRunFileBlock.Element("runOrder")?.Value ?? string.Empty,
                                    methodRunFileBlock.Attribute("name")?.Value ?? string.Empty,
                                    methodRunFileBlock.Element("cycleId")?.Value ?? string.Empty))));
                });
            return new XElement(name, content);
        }

        private static XElement CreateVariablesElement(XContainer assayStepsElement, XContainer methodRunFileElement)
        {
            // Groups steps by aprog name so each cycle below finds its steps; a name with no steps
            // gives an empty sequence.
            ILookup<string, XElement> aprogNameToAssayStepsElementLookup =
                assayStepsElement.Elements("assayStep").ToLookup(e => e.Attribute("aprogName")?.Value);
            XName name = "aprogs";
            // Each cycle becomes an "injections" element, each command in its sequence an
            // "injection", and each internal data item a "variable" with its constant value and
            // per-step values.
            IEnumerable<XElement> content = methodRunFileElement.Element("cycles")?.Elements("cycle")
                .Select(cycle => new XElement("injections", new XAttribute("aprogName", cycle.Attribute("cycleid")?.Value ?? string.Empty),
                    cycle.Element("commandSequence")?.Elements("command").Select(e =>
                    {
                        XName injectionElementName = "injection";
                        object[] injectionContent =
                        {
                            new XAttribute("commandName", e.Attribute("id")?.Value ?? string.Empty),
                            new XAttribute("injectionName",
                                $"{e.Attribute("name")?.Value} {e.Attribute("nameIdentifier")?.Value}"),
                            new XElement("injectionPurpose", e.Element("purpose")?.Value),
                            new XElement("variables", e.Element("internalData")?.Elements("dataItem").Select(f =>
                                new XElement("variable",
                                    new XAttribute("variableName",
                                        TrimDataItemId(e.Attribute("id")?.Value, f.Attribute("id")?.Value)),
                                    f.Element("isVariable"),
                                    new XElement("constantValue", f.Element("valueItem")?.Element("value")?.Value.Trim()),
                                    new XElement("assaySteps",
                                        aprogNameToAssayStepsElementLookup[cycle.Attribute("cycleid")?.Value].Select(
                                            g => new XElement("assayStep", g.Attribute("assayStepName"),
                                                g.Elements("values").FirstOrDefault(h => string.Equals(
                                                    h.Attribute("name")?.Value, f.Attribute("id")?.Value,
                                                    StringComparison.Ordinal))?.Elements()))))))
                        };
                        return new XElement(injectionElementName, injectionContent);
                    })));
            return new XElement(name, content);
        }

        /// <summary>
        /// Emits one variableValue per cycle number assigned to the block's (step, aprog) key,
        /// cycling through the value list. Under Step, values advance each cycle: values [a,b] over
        /// cycles 1–5 give a,b,a,b,a. Under InOrder with repeat 2, they give a,a,b,b,a.
        /// </summary>
        private static IEnumerable<XElement> CreateVariableValueElements(
            IReadOnlyDictionary<CycleKey, IReadOnlyList<short>> cycleKeyToCycleNumbersMap,
            IReadOnlyList<XElement> valueElements, string repeatText, string runOrderText, string assayStepName,
            string aprogName)
        {
            if (!valueElements.Any())
            {
                yield break;
            }

            // Uses the same step-name/aprog-name pair as the keys of the map passed to Read, so an
            // unknown pair yields nothing.
            CycleKey cycleKey = new CycleKey(assayStepName, aprogName);
            
            if (!cycleKeyToCycleNumbersMap.TryGetValue(cycleKey, out IReadOnlyList<short> cycleNumbers))
            {
                yield break;
            }

            RunOrder runOrder = GetRunOrder(runOrderText);
            if (runOrder == RunOrder.NotSupported)
            {
                yield break;
            }
            // Repeat is honoured only for InOrder and only when it parses as a positive integer;
            // otherwise each value is used once per turn.
            int repeatCount = runOrder == RunOrder.InOrder && int.TryParse(repeatText,
                                  NumberStyles.Integer, CultureInfo.InvariantCulture, out int repeatValue) &&
                              repeatValue > 0
                ? repeatValue
                : 1;
            int repeatIndex = 0;
            int valueIndex = 0;
            foreach (short n in cycleNumbers)
            {
                yield return new XElement("variableValue",
                    new XAttribute("cycleNumber", n.ToString(CultureInfo.InvariantCulture)),
                    valueElements[valueIndex]?.Value);
                if (++repeatIndex >= repeatCount)
                {
                    repeatIndex = 0;
                    // Wrapping to zero restarts the value list when there are more cycle numbers
                    // than values.
                    if (++valueIndex >= valueElements.Count)
                    {
                        valueIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Strips a leading command id from a data item id, e.g. command "Inj1" and item "Inj1Flow"
        /// give "Flow". An item without that prefix is returned unchanged, and a null item gives an
        /// empty string.
        /// </summary>
        private static string TrimDataItemId(string commandId, string dataItemId)
        {
            return commandId != null && dataItemId != null && dataItemId.StartsWith(commandId, StringComparison.Ordinal)
                ? dataItemId.Substring(commandId.Length)
                : dataItemId ?? string.Empty;
        }

        /// <summary>
        /// Callers pass an empty string for a missing runOrder, which is not in the map and so
        /// gives NotSupported.
        /// </summary>
        private static RunOrder GetRunOrder(string runOrderText)
        {
            return RunOrderMap.TryGetValue(runOrderText, out RunOrder runOrder) ? runOrder : RunOrder.NotSupported;
        }
    }
}
