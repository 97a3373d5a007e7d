/*
 * Builds the MDL method for a run or positioning page from the pages that lead up to it.
 * GenerateExperiment clears the model's runtime predictor and creates the method, with racks only
 * for a positioning page. It then walks the page sequence from the last earlier run page up to the
 * target page, and each page adds sub-methods, input variables and experiment times according to
 * its type. Buffer selection settings carry across pages, and the last page that asks for one
 * wins. After the walk, a single buffer command is inserted into the first sub-method that has
 * main lines.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriver.Services;
using Solrato.Platform20.Control.ToolDriver.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ToolDriver.Factory
{
	/// <summary>
	/// Provides methods to generate the MDL method for a run or positioning page from the pages leading up to it.
	/// </summary>
	public static class StateHelper
	{
		/// <summary>
		/// Matches the rack name against FileNameWithoutExtension, ignoring case, and takes the
		/// first match; returns null when no rack type has that name.
		/// </summary>
		private static RackDefinition ParseRackDefinition(string rackName, List<RackDefinition> aviableRackTypes)
		{
			return aviableRackTypes.FirstOrDefault(r => r.FileNameWithoutExtension.Equals(rackName, StringComparison.OrdinalIgnoreCase));
		}

        /// <summary>
        /// Generates the run experiment from the current positions of lists, racks, and definitions.
        /// </summary>
        /// <returns>MdlMethod.</returns>

		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "4#"), SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#")]
		public static MdlMethod GenerateExperiment(ToolDriverModel toolDriverModel, PageBase runOrPositionPage, List<RackDefinition> availableRackTypes, MultiNeedle needles, out ToolRuntimePredictor runtimePredictor,out string ifcId)
        {
			// Only the model is checked for null here; the other arguments are used as given.
			if (toolDriverModel == null)
		    {
				throw new ArgumentNullException("toolDriverModel");
		    }
			// Any page that is neither a run page nor a positioning page is rejected before the
			// predictor is touched.
			if (!runOrPositionPage.IsOfType(typeof(RunPage)) && !runOrPositionPage.IsOfType(typeof(PositioningPage)))
			{
				throw new NotSupportedException("Can only generate Method for run or position steps.");
			}

            // The predictor handed back through the out parameter is the model's own instance, so
            // every time recorded below lands in the model.
            runtimePredictor = toolDriverModel.ToolRuntimePredictor;
		    // Experiments from an earlier generation are removed first; without this, their times
		    // would add up with the new ones.
		    runtimePredictor.RemoveAllExperiments();
            MdlMethod mdlNewMethod = CreateMdlMethod(runOrPositionPage, availableRackTypes, needles);

            var sequenceOfPages = GetPagesToBuildMethodFrom(toolDriverModel, runOrPositionPage);

            // These three values are overwritten by each page that qualifies, so after the loop
            // they hold the last such page's buffer command, buffer letter and IFC id.
            var bufferSelectorCommandLine = string.Empty;
            var bufferToUse = string.Empty;
            ifcId = string.Empty;
            foreach (var oPage in sequenceOfPages)
            {
                // First fill, if specified in page, the buffer command.
                if (BufferSelectorIsRequestedByPageAndAvailable(oPage))
                {
                    // The command refers to its buffer through a variable;
                    // AddBufferSelectorCommand later gives that variable the value in bufferToUse.
                    bufferSelectorCommandLine = "Buffer $(" + Definitions.KeyAutomaticBufferSelectorCommand + ")";
                    bufferToUse = DecodeBufferToUse(oPage.BufferPosition);

                    if (oPage.DoNotAutomaticallyPrimeBuffer)
                    {
                        // The -p flag is added only for a page that asks not to prime the buffer
                        // automatically.
                        bufferSelectorCommandLine += " -p";
                    }

                    if (runtimePredictor != null)
                    {
                        runtimePredictor.UseBufferPosition = oPage.BufferPosition;
                    }
                }

                // Pages are dispatched by runtime type; each branch ends with continue, so only
                // page types not matched here fall through to the generic experiment list.
                var chipPage = oPage as ChipPage;
                if (chipPage != null)
                {
                    BuildMdlForChipPage(runtimePredictor, mdlNewMethod, chipPage);
                    continue;
                }

                var inputPage = oPage as InputPage;
                if (inputPage != null)
                {
                    // The IFC id is threaded through so a later input page can replace a value set
                    // by an earlier one.
                    ifcId = BuildMdlForInputPageAndGetUpdatedIfcIdIfNeeded(runtimePredictor, ifcId, mdlNewMethod, inputPage);
                    continue;
                }

                var checkBoxPage = oPage as CheckBoxPage;
                if (checkBoxPage != null)
                {
                    BuildMdlForCheckBoxPage(runtimePredictor, mdlNewMethod, checkBoxPage);
                    continue;
                }

                var radioButtonPage = oPage as RadioButtonPage;
                if (radioButtonPage != null)
                {
                    BuildMdlForRadioButtonPage(runtimePredictor, mdlNewMethod, radioButtonPage);
                    continue;
                }

                //the remaining experiments should already be sub-methods
                AddAllExperimentsToMdlMethod(runtimePredictor, mdlNewMethod, oPage.ExperimentList, oPage.Name);
            }

            // The condition is tested again over the whole sequence so the command is inserted
            // once. For example, pages selecting buffer A and then buffer C produce one command
            // whose variable holds "C".
            if (sequenceOfPages.Any(BufferSelectorIsRequestedByPageAndAvailable))
            {
                AddBufferSelectorCommand(mdlNewMethod, bufferSelectorCommandLine, bufferToUse);
            }

            // Any page with the flag sets it on the predictor, even a page that does not support
            // buffer selection.
            if (sequenceOfPages.Any(page => page.DoNotAutomaticallyPrimeBuffer))
            {
                runtimePredictor.DoNotAutomaticallyPrimeBuffer = true;
            }

            //save everything to the new method
			ToolDriverModel.UpdateRuntimePredictor(sequenceOfPages, runtimePredictor);

		    return mdlNewMethod;
		}

        /// <summary>
        /// A page requests a buffer only when it supports selection and its position is not None.
        /// </summary>
        private static bool BufferSelectorIsRequestedByPageAndAvailable(PageBase page)
        {
            return page.SupportBufferSelection && page.BufferPosition != BufferPosition.None;
        }

        /// <summary>
        /// Adds command to select specific buffer to inject to the run experiment.
        /// </summary>
        private static void AddBufferSelectorCommand(MdlMethod mdlNewMethod, string bufferSelectorCommandLine, string bufferToUse)
        {
            // Find the first sub-method that has main -> run, for which we want to add this command
            var mdlSubMethod = mdlNewMethod.SubMethods.FirstOrDefault(sub => sub.Mainlines != null);
            // If no sub-method has main lines, nothing is inserted and the variable is not added
            // either.
            if (mdlSubMethod == null)
            {
                return;
            }

            // The insertion point starts at the ".Start" marker, which is matched
            // case-sensitively; if the main lines contain the options keyword in any case, its
            // last occurrence is used instead, so the command follows the options.
            var insertIndex = mdlSubMethod.Mainlines.IndexOf("." + Definitions.MdlStart, StringComparison.Ordinal);
            if (mdlSubMethod.Mainlines.ToUpperInvariant().Contains(Definitions.MdlOptions.ToUpperInvariant()))
            {
                insertIndex = mdlSubMethod.Mainlines.LastIndexOf(Definitions.MdlOptions, StringComparison.OrdinalIgnoreCase);
            }
            // The search moves on to the line break that ends the chosen line, and the command is
            // inserted there behind its own line break. For example, "\r\n.Start\r\nRun" becomes
            // "\r\n.Start\r\nBuffer $(...)\r\nRun".
            insertIndex = mdlSubMethod.Mainlines.IndexOf("\r\n", insertIndex, StringComparison.Ordinal);

            mdlSubMethod.Mainlines = mdlSubMethod.Mainlines.Insert(insertIndex, "\r\n" + bufferSelectorCommandLine);

            // The variable is added to the same sub-method whose main lines now refer to it
            // through $(...).
            mdlSubMethod.Variables.Add(new MdlMethodVariable { Name = Definitions.KeyAutomaticBufferSelectorCommand, Value = bufferToUse });
        }

        /// <summary>
        /// Generates the list of pages to build the method from. The pages are taken from the page sequence that holds the
        /// run or positioning page, up to and including that page; pages before the last preceding run page are left out.
        /// </summary>
        private static List<PageBase> GetPagesToBuildMethodFrom(ToolDriverModel toolDriverModel, PageBase runOrPositionPage)
        {
            // Takes the first page list in PageTable that contains the target page; First throws
            // InvalidOperationException if no list contains it.
            var pagesToBuildMethodFrom = (from oGoToDictionary in toolDriverModel.PageTable.Values from oPage in oGoToDictionary select new { oGoToDictionary, page = oPage }).Where(a => a.page == runOrPositionPage).Select(a => a.oGoToDictionary).First();
            var goToDictionaryForRunOrPositionPage = new List<PageBase>();
            foreach (PageBase goToPage in pagesToBuildMethodFrom)
            {
                goToDictionaryForRunOrPositionPage.Add(goToPage);

                // The loop stops after adding the target page, so later pages are never included.
                if (goToPage == runOrPositionPage)
                {
                    break;
                }

                //only the last run experiment must appear in this goto dictionary since this represents the last run definition.
                if (goToPage.IsOfType(typeof(RunPage)))
                {
                    // The list is cleared after a run page has been added, which drops that run
                    // page as well. For example, [Text, Run1, Chip, Input, Run2] with Run2 as the
                    // target yields [Chip, Input, Run2].
                    goToDictionaryForRunOrPositionPage.Clear();
                }
            }
            return goToDictionaryForRunOrPositionPage;
        }

        private static void BuildMdlForRadioButtonPage(ToolRuntimePredictor runtimePredictor, MdlMethod mdlNewMethod, RadioButtonPage radioButtonPage)
        {
            // The page's first experiment is added before the experiments of the checked buttons,
            // and its last experiment after them. If both flags are set and the list has only one
            // experiment, that experiment is added twice.
            if (radioButtonPage.FirstExperiment)
            {
                AddSubMethod(runtimePredictor, mdlNewMethod, radioButtonPage.ExperimentList.First(), radioButtonPage.Name);
            }

            foreach (
                var radioButton in
                    radioButtonPage.RadioButtonList.Where(button => button.Checked))
            {
                //we only have to add the experiments that have been checked.
                AddAllExperimentsToMdlMethod(runtimePredictor, mdlNewMethod, radioButton.ExperimentList, radioButtonPage.Name);
            }

            if (radioButtonPage.LastExperiment)
            {
                AddSubMethod(runtimePredictor, mdlNewMethod, radioButtonPage.ExperimentList.Last(), radioButtonPage.Name);
            }
        }

        /// <summary>
        /// This follows the same pattern as the radio button page, but it selects options whose
        /// State is true.
        /// </summary>
        private static void BuildMdlForCheckBoxPage(ToolRuntimePredictor runtimePredictor, MdlMethod mdlNewMethod, CheckBoxPage checkBoxPage)
        {
            if (checkBoxPage.FirstExperiment)
            {
                AddSubMethod(runtimePredictor, mdlNewMethod, checkBoxPage.ExperimentList.First(), checkBoxPage.Name);
            }

            foreach (
                var checkbox in
                    checkBoxPage.CheckOptionList.Where(checkBox => checkBox.State))
            {
                //we only have to add the experiments that have been checked.
                AddAllExperimentsToMdlMethod(runtimePredictor, mdlNewMethod, checkbox.ExperimentList, checkBoxPage.Name);
            }

            if (checkBoxPage.LastExperiment)
            {
                AddSubMethod(runtimePredictor, mdlNewMethod, checkBoxPage.ExperimentList.Last(), checkBoxPage.Name);
            }
        }

        /// <summary>
        /// The page's experiments are added before its input boxes become variables. Every box is
        /// added as a variable, and a box whose InputType is exactly "IFC" also replaces the IFC
        /// id.
        /// </summary>
        private static string BuildMdlForInputPageAndGetUpdatedIfcIdIfNeeded(
            ToolRuntimePredictor runtimePredictor, 
            string ifcId, 
            MdlMethod mdlNewMethod, 
            InputPage inputPage)
        {
            AddAllExperimentsToMdlMethod(runtimePredictor, mdlNewMethod, inputPage.ExperimentList, inputPage.Name);

            foreach (InputBox inbox in inputPage.InputOptionList)
            {
                if (inbox.InputType == "IFC")
                {
                    ifcId = inbox.Value;
                }
					
                mdlNewMethod.AddInputVariable(inbox.ValueKey, inbox.Value);
            }

            return ifcId;
        }

        private static void BuildMdlForChipPage(ToolRuntimePredictor runtimePredictor, MdlMethod mdlNewMethod, ChipPage chipPage)
        {
            AddAllExperimentsToMdlMethod(runtimePredictor, mdlNewMethod, chipPage.ExperimentList, chipPage.Name);
            // Each chip value is wrapped in double quotes; a null value becomes a quoted single
            // space.
            mdlNewMethod.AddInputVariable("chipType", FormatCallBackParameter(chipPage.ChipType));
            mdlNewMethod.AddInputVariable("chipName", FormatCallBackParameter(chipPage.ChipName));
            mdlNewMethod.AddInputVariable("lotNumber", FormatCallBackParameter(chipPage.LotNumber));
        }

        private static void AddAllExperimentsToMdlMethod(ToolRuntimePredictor runtimePredictor, MdlMethod mdlNewMethod, IEnumerable<Experiment> experiments, string pageName)
        {
            foreach (var experiment in experiments)
            {
                AddSubMethod(runtimePredictor, mdlNewMethod, experiment, pageName);           
            }
        }

        private static void AddSubMethod(ToolRuntimePredictor runtimePredictor, MdlMethod mdlNewMethod, Experiment experiment, string pageName)
        {
            // The sub-method is created first, and the time added to the predictor is computed
            // afterwards.
            mdlNewMethod.CreateSubMethod(experiment.Name, experiment.Main, experiment.Definition);

            // The base time is in seconds, and user-defined times are added on top of it.
            double experimentTimeInSeconds = experiment.Time;

            //the user may provide a time in minutes for this experiment.  If so, add this in.
            if (experiment.UserDefinedTimeInMinutesVariableName != null)
            {
                // Only variables already present in InputVariables at this moment count, so the
                // order in which pages are processed decides which values are found. Every
                // variable with a matching name adds its value.
                foreach (MdlMethodVariable methodVariable in mdlNewMethod.InputVariables)
                {
                    if (experiment.UserDefinedTimeInMinutesVariableName.Equals(methodVariable.Name) && methodVariable.Value != null)
                    {
                        // The value is parsed with the invariant culture, so "2.5" means two and a
                        // half minutes, which adds 150 seconds.
                        experimentTimeInSeconds += Double.Parse(methodVariable.Value, CultureInfo.InvariantCulture) * 60;  //make sure time is converted back to seconds
                    }
                }
            }

            //the user may provide a time in seconds for this experiment.  If so, add this in.
            if (experiment.UserDefinedTimeInSecondsVariableName != null)
            {
                foreach (MdlMethodVariable methodVariable in mdlNewMethod.InputVariables)
                {
                    if (experiment.UserDefinedTimeInSecondsVariableName.Equals(methodVariable.Name) && methodVariable.Value != null)
                    {
                        experimentTimeInSeconds += Double.Parse(methodVariable.Value, CultureInfo.InvariantCulture);
                    }
                }
            }

            // The key joins the page name and the experiment name with no separator, for example
            // "Prime" and "Wash" give "PrimeWash".
            runtimePredictor.TimeOfAllSteps.AddExperiment(pageName + experiment.Name, experimentTimeInSeconds);
        }

        /// <summary>
        /// None maps to an empty string and A to D map to their enum names; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string DecodeBufferToUse(BufferPosition bufferPosition)
        {
            switch (bufferPosition)
            {
                case BufferPosition.None: //no buffer selected  Maintain the current buffer setting
                    return ""; 
                case BufferPosition.A:
                case BufferPosition.B:
                case BufferPosition.C:
                case BufferPosition.D:
                    return bufferPosition.ToString();
            }
            throw new ArgumentOutOfRangeException("bufferPosition");
        }

		/// <summary>
		/// Returns the value wrapped in double quotes; a null value is treated as a single space.
		/// </summary>
		private static string FormatCallBackParameter(string parameterValue)
		{
			string oStringToFormat = parameterValue ?? " ";
			oStringToFormat = oStringToFormat.Replace('"', '"');
			return '"' + oStringToFormat + '"';
		}

        private static MdlMethod CreateMdlMethod(PageBase runOrPositionPage, List<RackDefinition> availableRackTypes, MultiNeedle needles)
        {
            MdlMethod mdlNewMethod;

            // Create the MDL Method
            if (runOrPositionPage.IsOfType(typeof(RunPage)))
            {
                // A run page gets a method without racks.
                mdlNewMethod = new MdlMethod(null, null, needles);
            }
            else
            {
                // The cast is valid because GenerateExperiment has already limited the page to the
                // run or positioning type.
                var positionPage = (PositioningPage)runOrPositionPage;

                // create the method with the racks of the positioning page
                mdlNewMethod = new MdlMethod(ParseRackDefinition(positionPage.Rack1, availableRackTypes), ParseRackDefinition(positionPage.Rack2, availableRackTypes), needles);
            }

            return mdlNewMethod;
        }
    }
}
