using System;
using System.Xml.Linq;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;

namespace Solrato.Platform20.Control.Configuration.ImmobilizationChemistryParsing
{
    /// <summary>
    /// This class parses the command Templates for the immobilization binaries.
    /// </summary>
    public static class CommandTemplateParser
    {
        /// <summary>
        /// Parses the CommandTemplates for Inject Commands from the parsed xml file
        /// </summary>
        /// <param name="injectCommand">Parsed.xmlfile</param>
        /// <returns>InjectCommandTemplate object which gets die Properties from readible xmlfile.cs</returns>
        public static InjectCommandTemplate GetInjectCommandTemplate(XElement injectCommand)
        {
            // Stay at zero and empty unless the template is a mix, so non-mix commands never carry
            // mix data even if the XML holds those elements.
            var mixPercent = 0;
            var mixSolutionName = string.Empty;

            if (injectCommand == null)
            {
                throw new ArgumentNullException("injectCommand");
            }

            // Missing elements do not fail: strings become empty, integers become 0 and flags
            // become false. A present but non-boolean flag still throws from bool.Parse.
            var name = ValueAsString(injectCommand.Element("name"));
            // runOrder is an attribute, not a child element; a missing or non-numeric value gives
            // 0.
            var runOrder = GetAttributeAsInteger(injectCommand, "runOrder");
            var solutionName = ValueAsString(injectCommand.Element("solution"));
            var comment = ValueAsString(injectCommand.Element("comment"));
            var contactTime = ValueAsInteger(injectCommand.Element("contactTime"));
            var flowRate = ValueAsInteger(injectCommand.Element("flowRate"));
            var baselineReportPoint = ValueAsBool(injectCommand.Element("baseLineReportPoint"));
            var supportsAlternativePath = ValueAsBool(injectCommand.Element("supportsAlternativePath"));
            var isMix = ValueAsBool(injectCommand.Element("isMix"));

            // mixPercent and mixWithSolution are read only when isMix is true; otherwise they are
            // ignored.
            if (isMix)
            {
                mixPercent = ValueAsInteger(injectCommand.Element("mixPercent"));
                mixSolutionName = ValueAsString(injectCommand.Element("mixWithSolution"));
            }


            return new InjectCommandTemplate(
                name,
                runOrder,
                solutionName,
                comment,
                contactTime,
                flowRate,
                baselineReportPoint,
                isMix,
                mixPercent,
                mixSolutionName,
                supportsAlternativePath);
        }


        /// <summary>
        /// Parses the command Templates for Ligand Injections from the parsed xmlFile
        /// </summary>
        /// <param name="injectCommand">Parsed.xmlfile</param>
        /// <returns>LigandinjectCommandTemplate object which gets die Properties from readible xmlfile.cs</returns>
        public static LigandInjectCommandTemplate GetLigandInjectCommandTemplate(XElement injectCommand)
        {
            // Reuses the inject parsing so the null check and all defaults match plain inject
            // commands.
            var command = GetInjectCommandTemplate(injectCommand);

            return new LigandInjectCommandTemplate(
                command.Name,
                command.RunOrder,
                command.Solution,
                command.Comment,
                command.ContactTime,
                command.FlowRate,
                command.BaselineReportPoint,
                command.IsMix,
                command.MixPercent,
                command.MixSolution,
                command.SupportsAlternativePath);
        }


        /// <summary>
        /// Parses the command Templates for Ligand Aimfor Commands from the parsed xmlFile
        /// </summary>
        /// <param name="injectCommand">Parsed.xmlfile</param>
        /// <returns>LigandAimForCommandTemplate object which gets die Properties from readible xmlfile.cs</returns>
        public static LigandAimForCommandTemplate GetLigandAimForCommandTemplate(XElement injectCommand)
        {
            // A null element throws ArgumentNullException inside this call, before targetLevel is
            // read.
            var command = GetInjectCommandTemplate(injectCommand);

            var targetLevel = ValueAsInteger(injectCommand.Element("targetLevel"));

            // Passes no baseline report point, unlike the other inject variants.
            return new LigandAimForCommandTemplate(
                command.Name,
                command.RunOrder,
                command.Solution,
                command.Comment,
                command.ContactTime,
                command.FlowRate,
                command.IsMix,
                command.MixPercent,
                command.MixSolution,
                command.SupportsAlternativePath,
                targetLevel);
        }


        /// <summary>
        /// Parses the command Templates for Ligand test injections from the parsed xmlFile
        /// </summary>
        /// <param name="injectCommand">Parsed.xmlfile</param>
        /// <returns>LigandTestInjectCommandTemplate object which gets die Properties from readible xmlfile.cs</returns>
        public static LigandTestInjectCommandTemplate GetLigandTestInjectCommandTemplate(XElement injectCommand)
        {
            var command = GetInjectCommandTemplate(injectCommand);

            var useSurfaceWash = ValueAsBool(injectCommand.Element("useSurfaceWash"));

            // childTemplate is optional; its fields follow the same missing-element defaults as
            // the parent.
            var element = injectCommand.Element("childTemplate");
            if (element != null)
            {
                var childName = ValueAsString(element.Element("name"));
                var childSolutionName = ValueAsString(element.Element("solution"));
                var childContactTime = ValueAsInteger(element.Element("contactTime"));
                var childFlowRate = ValueAsInteger(element.Element("flowRate"));
                var childBaselineReportPoint = ValueAsBool(element.Element("baseLineReportPoint"));

                return new LigandTestInjectCommandTemplate(
                    command.Name,
                    command.RunOrder,
                    command.Solution,
                    command.Comment,
                    command.ContactTime,
                    command.FlowRate,
                    command.BaselineReportPoint,
                    command.IsMix,
                    command.MixPercent,
                    command.MixSolution,
                    command.SupportsAlternativePath,
                    useSurfaceWash,
                    childSolutionName,
                    childContactTime,
                    childFlowRate,
                    childBaselineReportPoint,
                    childName);
            }

            // Without a childTemplate the child takes the parent's name, contact time, flow rate
            // and baseline flag, with an empty child solution.
            return new LigandTestInjectCommandTemplate(
                command.Name,
                command.RunOrder,
                command.Solution,
                command.Comment,
                command.ContactTime,
                command.FlowRate,
                command.BaselineReportPoint,
                command.IsMix,
                command.MixPercent,
                command.MixSolution,
                command.SupportsAlternativePath,
                useSurfaceWash,
                "",
                command.ContactTime,
                command.FlowRate,
                command.BaselineReportPoint,
                command.Name);
        }


        /// <summary>
        /// Parses the command Templates for Wash Commands from the parsed xmlFile
        /// </summary>
        /// <param name="injectCommand">Parsed.xmlfile</param>
        /// <returns>WashCommandTemplate object which gets die Properties from readible xmlfile.cs</returns>
        public static WashCommandTemplate GetWashCommandTemplate(XElement injectCommand)
        {
            // Unlike the inject parsers there is no null check, so a null element throws
            // NullReferenceException on the first Element call.
            var name = ValueAsString(injectCommand.Element("name"));
            var runOrder = GetAttributeAsInteger(injectCommand, "runOrder");
            var solutionName = ValueAsString(injectCommand.Element("solution"));
            var comment = ValueAsString(injectCommand.Element("comment"));

            return new WashCommandTemplate(name, runOrder, solutionName, comment);
        }


        private static string ValueAsString(XElement self)
        {
            if (self != null)
            {
                return self.Value;
            }

            return string.Empty;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1720:IdentifiersShouldNotContainTypeNames",
            MessageId = "bool")]
        private static bool ValueAsBool(XElement self)
        {
            // A missing element gives false, but text other than "true" or "false"
            // (case-insensitive, surrounding whitespace allowed) throws FormatException.
            return self != null && bool.Parse(self.Value);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
          "Microsoft.Naming",
          "CA1720:IdentifiersShouldNotContainTypeNames",
          MessageId = "integer")]
        public static int ValueAsInteger(XElement self)
        {
            // Missing and unparsable values both give 0, so they cannot be told apart from a real
            // 0.
            if (self == null)
            {
                return 0;
            }

            int result;

            if (int.TryParse(self.Value, out result))
            {
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Reads the value of an attribute as string
        /// </summary>
        /// <param name="self">xElement</param>
        /// <param name="attribute">Name of the attribute</param>
        /// <returns>String with the attribute value, empty if the attribute is missing</returns>
        public static string GetAttributeAsString(this XElement self, string attribute)
        {
            // Returns an empty string rather than null when the element or the attribute is
            // missing.
            if (self?.Attribute(attribute) == null)
            {
                return "";
            }

            return self.Attribute(attribute)?.Value;
        }

        /// <summary>
        /// Reads the value of an attribute as integer
        /// </summary>
        /// <param name="self">XElement</param>
        /// <param name="attribute">Name of the attribute</param>
        /// <returns>Integer with the attribute value, 0 if it is missing or invalid</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1720:IdentifiersShouldNotContainTypeNames",
            MessageId = "integer")]
        public static int GetAttributeAsInteger(this XElement self, string attribute)
        {
            // For example runOrder="3" gives 3, while runOrder="x" or a missing attribute gives 0.
            if (self?.Attribute(attribute) == null)
            {
                return 0;
            }

            int result;
            return int.TryParse(self.Attribute(attribute)?.Value, out result) ? result : 0;
        }
    }
}
