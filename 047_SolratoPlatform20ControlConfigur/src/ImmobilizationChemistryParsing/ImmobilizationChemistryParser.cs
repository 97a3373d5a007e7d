/*
 * Turns an immobilization chemistry XML document into an ImmobilizationChemistryConfiguration.
 * Each assayStepTemplate becomes an AssayStepTemplate. Its commandTemplate elements are sorted by
 * runOrder, and each is handed to the CommandTemplateParser method that matches its numeric type
 * attribute. Missing optional elements mostly fall back to empty lists or zero, while an
 * unparsable step type throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;

namespace Solrato.Platform20.Control.Configuration.ImmobilizationChemistryParsing
{
    internal class ImmobilizationChemistryParser
    {
        /// <summary>
        /// Parses the xml-file
        /// </summary>
        /// <param name="fileContent">content of the xml-file</param>
        public static ImmobilizationChemistryConfiguration ParseChemistryFile(string fileContent)
        {
            // Element searches only the direct children of the parsed root, so
            // immobilizationChemistry must sit right under it; otherwise null is returned instead
            // of a configuration.
            var inhalt = XElement.Parse(fileContent).Element("immobilizationChemistry");

            if (inhalt == null)
            {
                return null; 
            }
            var xelements = inhalt.Element("assayStepTemplates");
            var list = new List<AssayStepTemplate>();
            // A missing assayStepTemplates element yields a configuration with an empty list.
            if (xelements != null)
            {
                foreach (var xelement in xelements.Elements("assayStepTemplate"))
                {
                    var xelementt = GetAssayStepTemplate(xelement);
                    list.Add(xelementt);
                }
            }
           
            return new ImmobilizationChemistryConfiguration(list);
        }


        private static AssayStepTemplate GetAssayStepTemplate(XElement methodXElement)
        {
            if (methodXElement == null)
            {
                return null;
            }

            var name = CommandTemplateParser.GetAttributeAsString(methodXElement, "name"); 
            var type = CommandTemplateParser.GetAttributeAsString(methodXElement, "type");
            // A missing type attribute gives an empty string, and Enum.Parse throws on that or on
            // any name it does not know, which aborts the whole file.
            var assayStepType = (ImmobilizationAssayStepType) Enum.Parse(typeof(ImmobilizationAssayStepType), type);

            // Zero when the element is absent or is not an integer.
            var defaultLength =
                CommandTemplateParser.ValueAsInteger(methodXElement.Element("default8NeedleFlowPathLength"));

            var assayStep = new AssayStepTemplate(name, assayStepType, defaultLength);

            var elements = methodXElement.Element("commandTemplates");
            if (elements != null)
            {
                // Descendants matches commandTemplate at any depth below commandTemplates. OrderBy
                // is stable, so equal runOrder values keep document order. A missing or invalid
                // runOrder counts as 0, e.g. orders 2, missing, 1 come out as missing, 1, 2.
                var commandTemplates =
                    elements
                        .Descendants("commandTemplate")
                        .OrderBy(x => CommandTemplateParser.GetAttributeAsInteger(x, "runOrder"))
                        .Select<XElement, BaseCommandTemplate>(inject => GetAssayStepCommandTemplate(inject)).ToList();

                assayStep.CommandTemplates = commandTemplates;
            }

            return assayStep;
        }


        private static BaseCommandTemplate GetAssayStepCommandTemplate(XElement injectCommand)
        {
            BaseCommandTemplate command;

            // Unrecognized type values reach the default branch, so the command list may contain
            // null entries.
            switch ((ElementKeys.AssayStepCommandType) CommandTemplateParser.GetAttributeAsInteger(injectCommand, "type"))
            {
                case ElementKeys.AssayStepCommandType.Inject:
                    command = CommandTemplateParser.GetInjectCommandTemplate(injectCommand);
                    break;

                case ElementKeys.AssayStepCommandType.LigandInject:
                    command = CommandTemplateParser.GetLigandInjectCommandTemplate(injectCommand);
                    break;

                case ElementKeys.AssayStepCommandType.LigandAimForInject:
                    command = CommandTemplateParser.GetLigandAimForCommandTemplate(injectCommand);
                    break;

                case ElementKeys.AssayStepCommandType.LigandTestInjection:
                    command = CommandTemplateParser.GetLigandTestInjectCommandTemplate(injectCommand);
                    break;

                case ElementKeys.AssayStepCommandType.Wash:
                    command = CommandTemplateParser.GetWashCommandTemplate(injectCommand);
                    break;

                default:
                    command = null;
                    break;
            }

            return command;
        }
    }
}
