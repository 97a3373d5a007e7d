/*
 * Turns a tool's stored definition into a table of page sequences and answers questions about a
 * chosen sequence. The constructor loads the definition and resolves #if/#else/#endif blocks
 * against the instrument type. It then parses the result as INI into PageTable, stamps every page
 * with the request id, and lets any page switch off automatic buffer priming on the shared
 * ToolRuntimePredictor. The remaining methods walk a list of pages: BuildMdlForAllRunsAsList
 * generates and pre-runs MDL, GetTimeOfAllSteps registers experiment times with a predictor and
 * attaches it to the pages, GetTotalRuntime sums those times, and GetBufferPositionToUse picks a
 * buffer position.
 */
namespace Solrato.Platform20.Control.ToolDriver.Models
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Positioning.RackPositions;
    using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
    using InstrumentActivityQueue = Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
    using MdlGeneration;
    using Services;
    using Factory;

    public class ToolDriverModel
    {
        /// <summary>
        /// Obtained from the handler passed to the constructor and used for entry and exit debug
        /// messages.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Filled from the tool's information data in LoadConfiguration and exposed read-only
        /// through Name.
        /// </summary>
        private string _name;

        public ToolDriverModel(
            ToolData toolData, 
            Guid toolRequestId,
            BufferSelectorOption instrumentBufferSelectorOption,
            int changeAllRuntime,
            BufferPosition bufferPosition,
            ILogHandler logHandler,
            string instrumentType)
        {
            // Checked first because LoadConfiguration dereferences the tool's information,
            // properties and definition data.
            if (toolData == null)
                throw new ArgumentNullException("toolData");

            _logger = logHandler.GetLogger(typeof(ToolDriverModel));
            _logger.Debug("Entering ToolDriverModel Constructor");

            RequestId = toolRequestId;
            // The context carries only the buffer position; the same position is also handed to
            // the predictor directly.
            var instrumentActivityContext = new InstrumentActivityQueue.InstrumentActivityContext
            {
                BufferPosition = bufferPosition
            };

            // Initialize runtime predictor
            ToolRuntimePredictor = new ToolRuntimePredictor(instrumentActivityContext, bufferPosition, changeAllRuntime);

            // Must run before the loop below, which reads PageTable, and it is also what sets
            // CurrentPageSequence.
            LoadConfiguration(toolData, instrumentType, instrumentBufferSelectorOption);
            // Every page of every sequence gets the request id, not only the pages of the current
            // sequence. One page asking not to prime the buffer is enough to set the predictor
            // flag, and nothing here sets it back to false.
            foreach (var entry in PageTable)
            {
                foreach (var page in entry.Value)
                {
                    page.RequestId = toolRequestId;
                    if (page.DoNotAutomaticallyPrimeBuffer)
                    {
                        ToolRuntimePredictor.DoNotAutomaticallyPrimeBuffer = true;
                    }
                }
            }
            _logger.Debug("Exiting ToolDriverModel Constructor");
        }

        public Guid RequestId { get; }

        /// <summary>
        /// Maps a sequence name to its ordered page list; the OPTIONLIST handling below uppercases
        /// a sequence name before looking it up here.
        /// </summary>
        public PageTableDictionary PageTable { get; private set; }

        /// <summary>
        /// Set by LoadConfiguration to the first sequence loaded; callers may replace it.
        /// </summary>
        public string CurrentPageSequence { get; set; }

        public string Name => _name;

        /// <summary>
        /// Created in the constructor from the buffer position and changeAllRuntime; the
        /// constructor may set its DoNotAutomaticallyPrimeBuffer flag.
        /// </summary>
        public ToolRuntimePredictor ToolRuntimePredictor { get; set; }

        public bool IncludeSinglePartSelectionInFileName { get; private set; }

        private void LoadConfiguration(ToolData toolData, string instrumentType, BufferSelectorOption instrumentBufferSelectorOption)
        {
            _logger.Debug("Entering LoadConfiguration");
            _name = toolData.ToolInformationData.Name;
            IncludeSinglePartSelectionInFileName = toolData.ToolPropertiesData.IncludeSinglePartSelectionInFileName;
            var definition = toolData.ToolDefinitionData.Definition;

            // ToLower makes the check case-insensitive, so "#IF" and "#If" also trigger
            // conditional handling; definitions without any #if are parsed as stored.
            if (definition.ToLower().Contains("#if"))
            {
                definition = HandleIfStatement(definition, instrumentType);
            }

            // Parsing works on the already resolved text, so the INI parser never sees #if, #else
            // or #endif lines.
            var configurationRepository = new IniConfigurationRepository(new IniParser(), definition);
            PageTable = new PageTableDictionary();
            // Both the sequence list and each page's section key depend on the buffer selector
            // option, so one definition can yield different page objects per option. Page names
            // become section keys and then pages, keeping the order GetAllPages returns.
            foreach (var sequence in configurationRepository.AllSequences(instrumentBufferSelectorOption))
            {
                var pageList = configurationRepository.GetAllPages(sequence)
                    .Select(pageName => configurationRepository.GetPageSectionKey(pageName, instrumentBufferSelectorOption))
                    .Select(pageSectionKey => configurationRepository.GetPage(pageSectionKey))
                    .ToList();

                PageTable.Add(sequence, pageList);
                // Only the first sequence in enumeration order becomes current; later sequences
                // are just added to the table.
                if (CurrentPageSequence == null)
                {
                    CurrentPageSequence = sequence;
                }
            }

            _logger.Debug("Exiting LoadConfiguration");
        }

        /// <summary>
        /// Strips all whitespace and ignores case, so "solrato 1k+" and "Solrato1K+" compare as
        /// equal; unrecognised types are returned unchanged.
        /// </summary>
        private string GetProperInstrumentType(string instrumentType)
        {
            if (new string(instrumentType.Where(c => !char.IsWhiteSpace(c)).ToArray()).Equals("Solrato1S+", StringComparison.OrdinalIgnoreCase))
            {
                return "Solrato1S+";
            }

            if (new string(instrumentType.Where(c => !char.IsWhiteSpace(c)).ToArray()).Equals("Solrato1K+", StringComparison.OrdinalIgnoreCase))
            {
                return "Solrato1K+";
            }

            if (new string(instrumentType.Where(c => !char.IsWhiteSpace(c)).ToArray()).Equals("Solrato1K", StringComparison.OrdinalIgnoreCase))
            {
                return "Solrato1K";
            }

            // Other values keep their original spacing and case; the caller compares the results
            // case-insensitively anyway.
            return instrumentType;
        }

        /// <summary>
        /// Resolves the first #if block of the text, then recurses for nested and later blocks. A
        /// directive has the form "#if InstrumentType = value" on its own line, with an optional
        /// #else and a closing #endif.
        /// </summary>
        private string HandleIfStatement(string oldDefinition, string instrumentType)
        {
            var indexOfIf = oldDefinition.ToLower().IndexOf("#if", StringComparison.OrdinalIgnoreCase);
            // Both offsets below are relative to indexOfIf + 1, one character past the '#', so the
            // outer "#if" is not found again; a result of -1 means not present.
            var indexOfInnerIf = oldDefinition.ToLower().Substring(indexOfIf + 1).IndexOf("#if", StringComparison.OrdinalIgnoreCase);
            var indexOfEndif = oldDefinition.ToLower().Substring(indexOfIf + 1).IndexOf("#endif", StringComparison.OrdinalIgnoreCase);

            // Another #if before the first #endif means a nested block. The text from the outer
            // "if" onward is resolved recursively first; the outer '#' is kept, so the recursion
            // sees the inner #if as the first one. The #endif offset is then recomputed so that it
            // points at the outer block's own #endif.
            if (indexOfInnerIf < indexOfEndif && indexOfInnerIf > 0)
            {
                oldDefinition = oldDefinition.Remove(indexOfIf + 1) + HandleIfStatement(oldDefinition.Substring(indexOfIf + 1), instrumentType);
                indexOfEndif = oldDefinition.ToLower().Substring(indexOfIf + 1).IndexOf("#endif", StringComparison.OrdinalIgnoreCase);
            }

            // This is the length of the directive line, from '#' to the first CR or LF. The
            // directive line must end in a line break, because the Substring below needs a
            // non-negative length.
            var endOfIf = oldDefinition.Substring(indexOfIf).IndexOfAny("\r\n".ToCharArray());
            // Text after the directive is split on '='. For "#if InstrumentType = Solrato1K",
            // this gives "InstrumentType " and " Solrato1K".
            var ifStatement = oldDefinition.Substring(indexOfIf + "#If".Length, endOfIf - "#If".Length).Split('=');

            // For example, "#if Solrato1K" has no '=' and splits into one part, so it is rejected.
            if (ifStatement.Length < 2)
            {
                throw new ConfigurationErrorsException("#If statements must contain '='.");
            }
            bool doIf;
            // Only the InstrumentType key is evaluated; any other key, including
            // BufferSelectorOptions, ends loading with a ConfigurationErrorsException.
            switch (ifStatement[0].Trim().ToLower())
            {
                case "instrumenttype":
                    // Both sides go through GetProperInstrumentType, so "#if InstrumentType =
                    // solrato 1k+" is true for an instrument type of "Solrato1K+".
                    doIf = GetProperInstrumentType(ifStatement[1].Trim()).Equals(GetProperInstrumentType(instrumentType),
                        StringComparison.OrdinalIgnoreCase);
                    break;
                case "bufferselectoroptions":
                    throw new ConfigurationErrorsException("BufferSelectorOptions is not yet supported in If statements.");
                default:
                    throw new ConfigurationErrorsException(ifStatement[0] + " is not yet supported in If statements.");
            }

            string ifStatementSection;
            if (doIf)
            {
                // indexOfElse is relative to indexOfIf, while indexOfEndif is relative to
                // indexOfIf + 1, and the remove lengths below include that extra 1. An #else found
                // after the #endif belongs to a later block and is ignored.
                var indexOfElse = oldDefinition.Substring(indexOfIf).ToLower().IndexOf("#else", StringComparison.Ordinal);
                if (indexOfElse > 0 && indexOfElse <= indexOfEndif)
                {
                    // With the condition true and an #else present, this removes from "#else"
                    // through the end of "#endif", then removes the directive text but not its
                    // line break. For "A\n#if InstrumentType=X\nB\n#else\nC\n#endif\nD" with type
                    // X: indexOfIf 2, endOfIf 20, indexOfElse 23, indexOfEndif 30. Remove(25, 14)
                    // then Remove(2, 20) give "A\n\nB\n\nD".
                    ifStatementSection = oldDefinition.Remove(indexOfIf + indexOfElse, indexOfEndif - indexOfElse + "#endif".Length + 1);
                    ifStatementSection = ifStatementSection.Remove(indexOfIf, endOfIf);
                }
                else
                {
                    // With the condition true and no #else, only the "#endif" word and the
                    // directive text are removed, so the body stays and blank lines replace both
                    // markers.
                    ifStatementSection = oldDefinition.Remove(indexOfIf + 1 + indexOfEndif, "#endif".Length);
                    ifStatementSection = ifStatementSection.Remove(indexOfIf, endOfIf);
                }
            }
            else
            {
                var indexOfElse = oldDefinition.Substring(indexOfIf).ToLower().IndexOf("#else", StringComparison.OrdinalIgnoreCase);
                if (indexOfElse > 0 && indexOfElse <= indexOfEndif)
                {
                    // With the condition false and an #else present, this removes the "#endif"
                    // word, then everything from "#if" through "#else". For the example above with
                    // type Y, Remove(33, 6) then Remove(2, 28) give "A\n\nC\n\nD".
                    ifStatementSection = oldDefinition.Remove(indexOfIf + 1 + indexOfEndif, "#endif".Length);
                    ifStatementSection = ifStatementSection.Remove(indexOfIf, indexOfElse + "#else".Length);
                }
                else
                {
                    // With the condition false and no #else, this removes from "#if" through the
                    // end of "#endif", dropping the whole block but keeping the line break that
                    // followed it.
                    ifStatementSection = oldDefinition.Remove(indexOfIf, indexOfEndif + "#EndIf".Length + 1);
                }
            }

            // Each call resolves only one block, so later sibling blocks are handled by recursing
            // on the reduced text until none remain.
            if (ifStatementSection.ToLower().Contains("#if"))
            {
                ifStatementSection = HandleIfStatement(ifStatementSection, instrumentType);
            }

            return ifStatementSection;
        }

        /// <summary>
        /// Builds the MDL code for the positioning and run pages of a sequence and joins it into one string.
        /// </summary>
        /// <param name="pageTable">Page table document, but as Pages and not xml based.</param>
        /// <param name="currentSequence">The current sequence that want to build experiments for.</param>
        /// <param name="toolDriverModel">The ToolDriverModel.</param>
        /// <param name="rackTypes">The rack types in use.</param>
        /// <param name="needles">The needles position on the syringe arm.</param>
        /// <param name="controlSoftware">The control software to use.</param>
        /// <returns>The MDL code of all runs.</returns>
        public string BuildMdlForAllRuns(PageTableDictionary pageTable, List<PageBase> currentSequence, ToolDriverModel toolDriverModel , List<RackDefinition> rackTypes, MultiNeedle needles, IControlSoftware controlSoftware)
        {
            // Entries are joined with a single "\n", while each entry uses "\r\n" internally from
            // BuildMdlCode.
            return string.Join("\n", BuildMdlForAllRunsAsList(pageTable, currentSequence, toolDriverModel, rackTypes, needles, controlSoftware));
        }

        /// <summary>
        /// Collects one MDL string per generating page, in page order, and compares type names
        /// exactly in upper case. A positioning page always produces MDL. A RUN page produces MDL
        /// only if no positioning page appears between it and the previous RUN page or the start,
        /// because other page types leave the flag unchanged. For example, RUN, POSITIONING, INPUT,
        /// RUN, RUN yields three entries: the first RUN, the positioning page and the last RUN.
        /// </summary>
        public List<string> BuildMdlForAllRunsAsList(PageTableDictionary pageTable, List<PageBase> currentSequence, ToolDriverModel toolDriverModel, List<RackDefinition> rackTypes, MultiNeedle needles, IControlSoftware controlSoftware)
        {
            if (pageTable == null)
                throw new System.ArgumentNullException("pageTable");
            if (currentSequence == null)
                throw new System.ArgumentNullException("currentSequence");

            var methods = new List<string>();
            var priorIsPositioning = false;

            foreach (var currentPage in currentSequence)
            {
                if (currentPage.ToolPageType == "POSITIONING")
                {
                    priorIsPositioning = true;
                    methods.Add(BuildMdlCode(toolDriverModel, rackTypes, needles, currentPage, controlSoftware));
                }
                else if (currentPage.ToolPageType == "RUN")
                {
                    if (!priorIsPositioning)
                    {
                        methods.Add(BuildMdlCode(toolDriverModel, rackTypes, needles, currentPage, controlSoftware));
                    }
                    priorIsPositioning = false;
                }
            }

            return methods;
        }

        /// <summary>
        /// Registers each counted experiment under the key page name + experiment name, then
        /// attaches the predictor to every page of currentSequence. Pages are counted as in
        /// GetTotalRuntime with two differences: OPTIONLIST pages follow their checked option
        /// instead of their default, and they do not add their own experiments.
        /// </summary>
        public static void GetTimeOfAllSteps(PageTableDictionary pageTable, List<PageBase> currentSequence, ToolRuntimePredictor runtimePredictor)
        {
            if (pageTable == null)
                throw new System.ArgumentNullException("pageTable");
            if (currentSequence == null)
                throw new System.ArgumentNullException("currentSequence");

            foreach (var currentPage in currentSequence)
            {
                // A check box page adds its own first experiment if FirstExperiment is set, then
                // every checked option's experiments, then its own last experiment if
                // LastExperiment is set. First and Last throw InvalidOperationException on an
                // empty ExperimentList.
                if (currentPage.ToolPageType == "CHECKBOXLIST")
                {
                    var checkBoxPage = (CheckBoxPage)currentPage;
                    if (checkBoxPage.FirstExperiment)
                    {
                        runtimePredictor.TimeOfAllSteps.AddExperiment(
                            checkBoxPage.Name + checkBoxPage.ExperimentList.First().Name,
                            checkBoxPage.ExperimentList.First().Time);
                    }
                    foreach (var checkedOption in checkBoxPage.CheckOptionList)
                    {
                        if (checkedOption.State)
                        {
                            foreach (var experiment in checkedOption.ExperimentList)
                            {
                                runtimePredictor.TimeOfAllSteps.AddExperiment(checkBoxPage.Name + experiment.Name, experiment.Time);
                            }
                        }
                    }
                    if (checkBoxPage.LastExperiment)
                    {
                        runtimePredictor.TimeOfAllSteps.AddExperiment(
                            checkBoxPage.Name + checkBoxPage.ExperimentList.Last().Name,
                            checkBoxPage.ExperimentList.Last().Time);
                    }
                }
                else if (currentPage.ToolPageType == "RADIOBUTTONLIST")
                {
                    var radioButtonPage = (RadioButtonPage)currentPage;
                    if (radioButtonPage.FirstExperiment)
                    {
                        runtimePredictor.TimeOfAllSteps.AddExperiment(
                            radioButtonPage.Name + radioButtonPage.ExperimentList.First().Name,
                            radioButtonPage.ExperimentList.First().Time);
                    }
                    // The option marked IsDefault is used; with no default option, only the page's
                    // own first and last experiments can be added.
                    var defaultRadioButton = radioButtonPage.RadioButtonList.FirstOrDefault(option => option.IsDefault);
                    if (defaultRadioButton != null)
                    {
                        foreach (var experiment in defaultRadioButton.ExperimentList)
                        {
                            runtimePredictor.TimeOfAllSteps.AddExperiment(radioButtonPage.Name + experiment.Name, experiment.Time);
                        }
                    }
                    if (radioButtonPage.LastExperiment)
                    {
                        runtimePredictor.TimeOfAllSteps.AddExperiment(
                            radioButtonPage.Name + radioButtonPage.ExperimentList.Last().Name,
                            radioButtonPage.ExperimentList.Last().Time);
                    }
                }
                else if (currentPage.ToolPageType == "OPTIONLIST")
                {
                    var optionsPage = currentPage as OptionsPage;
                    if (optionsPage != null)
                    {
                        // First throws if no option is checked or if no table key equals the
                        // uppercased sequence name. The chosen sequence is walked recursively with
                        // the same predictor, which also attaches it to that sequence's pages.
                        var selectedOption = optionsPage.OptionList.First(o => o.Checked);

                        var choosenPage = pageTable.First(p => p.Key.Equals(selectedOption.Sequence.ToUpperInvariant()));

                        GetTimeOfAllSteps(pageTable, choosenPage.Value, runtimePredictor);
                    }
                }
                else
                {
                    foreach (var experiment in currentPage.ExperimentList)
                    {
                        runtimePredictor.TimeOfAllSteps.AddExperiment(currentPage.Name + experiment.Name, experiment.Time);
                    }
                }
            }

            // Runs after all times for this sequence are added, so the pages receive the predictor
            // only once it holds them.
            UpdateRuntimePredictor(currentSequence, runtimePredictor);
        }

        /// <summary>
        /// Sums experiment times over currentSequence without touching any predictor. For example,
        /// a check box page has FirstExperiment and LastExperiment set, own experiments of 10 and
        /// 5, and one checked option holding 3 and 4; it adds 10 + 3 + 4 + 5 = 22.
        /// </summary>
        public int GetTotalRuntime(PageTableDictionary pageTable, List<PageBase> currentSequence)
        {
            if (pageTable == null)
                throw new System.ArgumentNullException("pageTable");
            if (currentSequence == null)
                throw new System.ArgumentNullException("currentSequence");

            var totalTime = 0;
            foreach (var currentPage in currentSequence)
            {
                if (currentPage.ToolPageType == "CHECKBOXLIST")
                {
                    var checkBoxPage = (CheckBoxPage)currentPage;
                    if (checkBoxPage.FirstExperiment)
                    {
                        totalTime += checkBoxPage.ExperimentList.First().Time;
                    }
                    foreach (var checkedOption in checkBoxPage.CheckOptionList)
                    {
                        if (checkedOption.State)
                        {
                            foreach (var experiment in checkedOption.ExperimentList)
                            {
                                totalTime += experiment.Time;
                            }
                        }
                    }
                    if (checkBoxPage.LastExperiment)
                    {
                        totalTime += checkBoxPage.ExperimentList.Last().Time;
                    }
                }
                else if (currentPage.ToolPageType == "RADIOBUTTONLIST")
                {
                    var radioButtonPage = (RadioButtonPage)currentPage;
                    if (radioButtonPage.FirstExperiment)
                    {
                        totalTime += radioButtonPage.ExperimentList.First().Time;
                    }
                    var defaultRadioButton = radioButtonPage.RadioButtonList.FirstOrDefault(option => option.IsDefault);
                    if (defaultRadioButton != null)
                    {
                        foreach (var experiment in defaultRadioButton.ExperimentList)
                        {
                            totalTime += experiment.Time;
                        }
                    }
                    if (radioButtonPage.LastExperiment)
                    {
                        totalTime += radioButtonPage.ExperimentList.Last().Time;
                    }
                }
                else
                {
                    // OPTIONLIST pages also land here, so their own experiments count before their
                    // default sub-sequence is added below.
                    foreach (var experiment in currentPage.ExperimentList)
                    {
                        totalTime += experiment.Time;
                    }
                }

                // Unlike GetTimeOfAllSteps, this follows the option marked IsDefault rather than
                // the checked one, and looks its sequence up through the indexer after
                // uppercasing.
                if (currentPage.ToolPageType == "OPTIONLIST")
                {
                    var defaultRadioButton = ((OptionsPage)currentPage).OptionList.FirstOrDefault(option => option.IsDefault);
                    if (defaultRadioButton != null)
                    {
                        totalTime += GetTotalRuntime(pageTable, pageTable[defaultRadioButton.Sequence.ToUpperInvariant()]);
                    }
                }
            }
            return totalTime;
        }

        /// <summary>
        /// The first page with a BufferPosition other than None decides at once. Otherwise the last
        /// page with a defined, non-None FinalBufferPosition wins, and an empty list gives None.
        /// For pages with Final=A, Final=B and then BufferPosition=C, the result is C; without the
        /// third page it is B.
        /// </summary>
        public static BufferPosition GetBufferPositionToUse(List<PageBase> currentSequence)
        {
            if (currentSequence == null)
                throw new System.ArgumentNullException("currentSequence");

            var finalBufferPosition = BufferPosition.None;

            foreach (var currentPage in currentSequence)
            {
                if (currentPage.BufferPosition != BufferPosition.None)
                {
                    return currentPage.BufferPosition;
                }
                if (currentPage.IsFinalBufferPositionDefined && currentPage.FinalBufferPosition != BufferPosition.None)
                {
                    finalBufferPosition = currentPage.FinalBufferPosition;
                }
            }

            return finalBufferPosition;
        }

        private static string BuildMdlCode(ToolDriverModel toolDriverModel, List<RackDefinition> rackTypes,
            MultiNeedle needles, PageBase currentPage, IControlSoftware controlSoftware)
        {
            // StateHelper builds the experiment for the page and reports a predictor; when that
            // predictor is null, the header simply ends after "estimated runTime: ".
            MdlMethod mbldr = StateHelper.GenerateExperiment(
                toolDriverModel, currentPage, rackTypes, needles, out var runtimePredictor, out var stateHelperString);

            var mdlCode = "! MdlCode generated for:"
                       + currentPage.Name
                       + " estimated runTime: "
                       + runtimePredictor?.EstimatedRuntime;

            // The method text depends on the control software's current buffer selector option,
            // passed as its integer value.
            var method = mbldr.GenerateMethod((int)controlSoftware.Buffer.SelectorOption);

            var prerunResponse = controlSoftware.PreRunMethod(method);
            // A failed pre-run does not stop generation; it only adds a marker line, and the
            // method text is still returned.
            if (prerunResponse.ContainsErrors)
            {
                mdlCode += "\r\n !Prerun failed!!!";
            }

            // The result is the header, a blank line, and then the generated method.
            return mdlCode + "\r\n\r\n" + method;
        }

        public static void UpdateRuntimePredictor(List<PageBase> currentSequence, ToolRuntimePredictor runtimePredictor)
        {
            foreach (var currentPage in currentSequence)
            {
                // Overwrites whatever predictor each page held before with the one passed in.
                currentPage.RuntimePredictor = runtimePredictor;
            }
        }

    }
}
