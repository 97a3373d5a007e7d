/*
 * Turns an ini-style tool definition into dialog-page models for a tool sequence. The constructor
 * loads the definition into the given parser, and every method reads from that one parser
 * afterwards. Callers list sequence sections filtered by the buffer selector, list the page names
 * of a sequence, and resolve a page's section key before building it with GetPage. GetPage fills
 * the common page fields and then dispatches on the page type to a setup helper. Those helpers
 * read numbered sub-sections such as "page:CheckBox1" and build experiments through
 * GetPageExperimentList and GetExperiment.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Converters;
using Solrato.Platform20.Control.ToolDriver.Factory;
using Solrato.Platform20.Control.ToolDriver.Models;

namespace Solrato.Platform20.Control.ToolDriver.Services
{
    /// <summary>
    ///     Provides read from configuration file such as definition file for sequence (SEQUENCE base mdl), Uses and
    ///     Positionings Mdl files.
    /// </summary>
    public class IniConfigurationRepository
    {
        /// <summary>
        ///     Ini configuration parser instance.
        /// </summary>
        private readonly IniParser _iniParser;

        /// <summary>
        ///     Initializes a new instance of the <see cref="IniConfigurationRepository" /> class.
        /// </summary>
        /// <param name="iniParser">The parser for ini files (use same instance as IMacroDefinitionService.</param>
        /// <param name="toolDefinition">The definition file of the sequence, so SEQUNCEP base mdl.</param>
        public IniConfigurationRepository(IniParser iniParser, string toolDefinition)
        {
            // The definition is checked before the parser, so when both arguments are null the
            // exception names toolDefinition.
            if (toolDefinition == null)
            {
                throw new ArgumentNullException("toolDefinition");
            }

            _iniParser = iniParser ?? throw new ArgumentNullException("iniParser");
            // Initialize loads the definition into the parser instance that was passed in. Every
            // later lookup in this class, and by any other holder of the same instance, reads from
            // that loaded file.
            _iniParser.Initialize(toolDefinition);
        }

        /// <summary>
        /// Gets all page names from in a sequence
        /// </summary>
        public List<string> GetAllPages(string sequenceName)
        {
            // Page names are the values of the sequence section's keys, not the keys themselves.
            // Keys with empty values are skipped, and the list keeps the order in which
            // EnumSection yields the keys.
            var pageList = new List<string>();
            foreach (var key in _iniParser.EnumSection(sequenceName))
            {
                var pageName = _iniParser.GetSetting(sequenceName, key);
                if (!string.IsNullOrEmpty(pageName))
                {
                    pageList.Add(pageName);
                }
            }

            return pageList;
        }

        /// <summary>
        /// Gets list of all sequences that have the instrument buffer setting
        /// </summary>
        /// <param name="instrumentBufferSelectorOption">Instrument buffer selector setting</param>
        /// <returns></returns>
        internal List<string> AllSequences(BufferSelectorOption instrumentBufferSelectorOption)
        {
            // Sequence sections are recognised only by the "DlgSeq" prefix. GetOptionList prepends
            // the same prefix to NextSeq values, so an option's target sequence matches these
            // keys.
            var seqKeyList = _iniParser.GetSectionKeysStartingWith("DlgSeq");
            var sections = new List<string>();
            foreach (var sectionKey in seqKeyList)
            {
                // GetSectionKey either returns the key unchanged or returns null. A key with no
                // BufferOptions part is kept for every selector value.
                var keySection = GetSectionKey(sectionKey, instrumentBufferSelectorOption);
                if (keySection != null)
                {
                    sections.Add(keySection);
                }
            }

            return sections;
        }

        /// <summary>
        /// Gets page name of from ini file
        /// </summary>
        /// <param name="pageName"></param>
        /// <param name="instrumentBufferSelectorOption"></param>
        /// <returns></returns>
        public string GetPageSectionKey(string pageName, BufferSelectorOption instrumentBufferSelectorOption)
        {
            // The page name selects its candidate keys, which may be several variants of one page
            // that differ only in their BufferOptions part.
            var pageKeyList = _iniParser.GetSectionKeys(pageName);
            foreach (var sectionKey in pageKeyList)
            {
                // The first key that passes the buffer filter is returned. When variants list
                // overlapping options, the order of GetSectionKeys decides which variant wins.
                var pageKey = GetSectionKey(sectionKey, instrumentBufferSelectorOption);
                if (pageKey != null)
                {
                    return pageKey;
                }
            }

            // Two failures are reported differently: no key exists for the page name at all, or
            // keys exist but every one carries a BufferOptions list that excludes the current
            // option.
            if (pageKeyList.Count == 0)
            {
                throw new ConfigurationErrorsException("The tool page '" + pageName + "' is missing (the page name could not be found).");
            }
            else
            {
                throw new ConfigurationErrorsException("The tool page '" + pageName + "' is not valid with current buffer selector setting.");
            }
        }

        /// <summary>
        /// Gets the keys with the instrument buffer setting from ini file
        /// </summary>
        /// <param name="sectionKey"></param>
        /// <param name="instrumentBufferSelectorOption"></param>
        /// <returns></returns>
        private static string GetSectionKey(string sectionKey, BufferSelectorOption instrumentBufferSelectorOption)
        {
            // The marker is searched anywhere in the key, ignoring case. Only keys containing it
            // are filtered; all others pass through at the end.
            if (sectionKey.Contains("BufferOptions", StringComparison.OrdinalIgnoreCase))
            {
                // Takes the first colon-separated segment that contains the marker, then the text
                // after its last '='. For a key "Wash:BufferOptions=a,b" the segments are "Wash"
                // and "BufferOptions=a,b", so optionsText becomes "a,b".
                var optionsText = sectionKey.Split(':').First(x => x.Contains("BufferOptions", StringComparison.OrdinalIgnoreCase)).Split('=').Last();
                if (optionsText.Contains(','))
                {
                    // Each listed name is parsed as a BufferSelectorOption, ignoring case. A name
                    // the enum does not define makes Enum.Parse throw an ArgumentException instead
                    // of being skipped. The key is returned if any parsed value equals the
                    // selector.
                    if (optionsText.Split(',').Select(x => (BufferSelectorOption)Enum.Parse(typeof(BufferSelectorOption), x, true)).Contains(instrumentBufferSelectorOption))
                    {
                        return sectionKey;
                    }
                }
                else if ((BufferSelectorOption)Enum.Parse(typeof(BufferSelectorOption), optionsText, true) == instrumentBufferSelectorOption)
                {
                    return sectionKey;
                }

                // A list that lacks the selector, or a single option that differs from it, yields
                // null. Callers treat null as a key that does not apply to the current buffer
                // setting.
                return null;
            }

            // Keys without a BufferOptions marker apply to every selector value.
            return sectionKey;
        }

        /// <summary>
        /// Gets the dialog page based on its name from ini file definition file.
        /// </summary>
        /// <param name="pageName"></param>
        /// <returns></returns>
        public PageBase GetPage(string pageName)
        {
            // The type is upper-cased with the invariant culture, so "Run", "run" and "RUN" all
            // reach the same case of the switch below.
            var pageType = GetType(pageName).ToUpper(CultureInfo.InvariantCulture);
            // The switch below casts the result to a concrete page class for several types. The
            // factory must return the matching subclass for each handled type name, or the cast
            // throws an InvalidCastException.
            var pageBase = PageFactory.CreateInstance(pageType);
            pageBase.Name = pageName;
            pageBase.Title = GetString(pageName, "title");
            pageBase.Text = GetText(pageName);
            pageBase.UserConfirmationBeforeClose = GetBool(pageName, "UserConfirmationBeforeClose");
            // Cleared before any setup helper appends to it, so the page's experiments come only
            // from this section and its sub-sections.
            pageBase.ExperimentList.Clear();
            pageBase.SupportBufferSelection = GetBool(pageName, "SupportBufferSelection");
            pageBase.DoNotAutomaticallyPrimeBuffer = GetBool(pageName, "DoNotAutomaticallyPrimeBuffer");
            pageBase.FinalBufferPosition = BufferPositionConverter.FromString(GetString(pageName, "FinalBufferPosition"));
            // A type name not listed here leaves the page with only the common properties set
            // above and an empty experiment list.
            switch (pageType)
            {
                case "CHECKBOXLIST":
                    var checkOptionPage = (CheckBoxPage)pageBase;
                    SetupCheckBoxPage(pageName, checkOptionPage, pageBase);
                    break;
                case "INSERTCHIP":
                    // INSERTCHIP, TEXT and UPLOAD pages read only the numbered experiment list of
                    // their own section. No type-specific fields are read for them.
                    var insertChipList = GetPageExperimentList(pageName);
                    if (insertChipList == null)
                    {
                        break;
                    }

                    pageBase.ExperimentList.AddRange(insertChipList);
                    break;
                case "INPUT":
                    var inputOptionPage = (InputPage)pageBase;
                    SetupInputPage(pageName, inputOptionPage, pageBase);
                    break;
                case "OPTIONLIST":
                    var optionPage = (OptionsPage)pageBase;
                    SetupOptionDialogPage(pageName, optionPage, pageBase);
                    break;
                case "TEXT":
                    var expList = GetPageExperimentList(pageName);
                    if (expList == null)
                    {
                        break;
                    }

                    pageBase.ExperimentList.AddRange(expList);
                    break;
                case "RUN":
                    var runPage = (RunPage)pageBase;
                    SetupRunPage(pageName, runPage, pageBase);
                    break;
                case "UPLOAD":
                    var uploadList = GetPageExperimentList(pageName);
                    if (uploadList == null)
                    {
                        break;
                    }

                    pageBase.ExperimentList.AddRange(uploadList);
                    break;
                case "POSITIONING":
                    var positionPage = (PositioningPage)pageBase;
                    SetupPositioningPage(pageName, positionPage, pageBase);
                    break;
                case "RADIOBUTTONLIST":
                    var radioButtonPage = (RadioButtonPage)pageBase;
                    SetupRadioButtonDialogPage(pageName, radioButtonPage, pageBase);
                    break;
            }

            return pageBase;
        }

        /// <summary>
        /// Setups the radio button dialog page.
        /// </summary>
        /// <param name="pageName">ini file section name.</param>
        /// <param name="radioButtonPage">Radio button page model.</param>
        /// <param name="page">Base page model.</param>
        private void SetupRadioButtonDialogPage(string pageName, RadioButtonPage radioButtonPage, PageBase page)
        {
            // The radio buttons are built first. The first and last experiments are then appended
            // to the page list, first before last, after the list was cleared in GetPage.
            var radioButtonList = GetRadioButtonList(pageName);
            radioButtonPage.RadioButtonList.Clear();
            radioButtonPage.RadioButtonList.AddRange(radioButtonList);

            // FirstExpName and LastExpName are optional. An empty value produces no experiment and
            // leaves the matching flag unset.
            var firstName = _iniParser.GetSetting(pageName, "FirstExpName");
            var firstExperiemnt = GetExperiment(firstName);
            if (firstExperiemnt != null)
            {
                radioButtonPage.FirstExperiment = true;
                page.ExperimentList.Add(firstExperiemnt);
            }

            var lastName = _iniParser.GetSetting(pageName, "LastExpName");
            var lastExperiemnt = GetExperiment(lastName);
            if (lastExperiemnt != null)
            {
                radioButtonPage.LastExperiment = true;
                page.ExperimentList.Add(lastExperiemnt);
            }
        }

        /// <summary>
        /// Setups the positioning page.
        /// </summary>
        /// <param name="pageName">ini file section name.</param>
        /// <param name="positionPage">Position page model.</param>
        /// <param name="page">Base page model.</param>
        private void SetupPositioningPage(string pageName, PositioningPage positionPage, PageBase page)
        {
            positionPage.Rack1 = GetString(pageName, "Rack1");
            positionPage.Rack2 = GetString(pageName, "Rack2");
            // The comma-separated rack names are split without trimming, so "A, B" yields "A" and
            // " B".
            positionPage.SupportedRacks1.AddRange(GetString(pageName, "SupportedRacks1").Split(Convert.ToChar(",", CultureInfo.InvariantCulture)));
            positionPage.SupportedRacks2.AddRange(GetString(pageName, "SupportedRacks2").Split(Convert.ToChar(",", CultureInfo.InvariantCulture)));

            // The rack fields are filled before the numbered experiments, which are added to the
            // base page and not to the positioning-specific properties.
            var positionList = GetPageExperimentList(pageName);
            if (positionList != null)
            {
                page.ExperimentList.AddRange(positionList);
            }
        }

        /// <summary>
        /// Setups the run page.
        /// </summary>
        /// <param name="pageName">ini file section name.</param>
        /// <param name="runPage">Run page model.</param>
        /// <param name="page">Base page model.</param>
        private void SetupRunPage(string pageName, RunPage runPage, PageBase page)
        {
            // A missing or non-boolean value for any of these three keys gives false through
            // GetBool.
            runPage.ShowCurves = GetBool(pageName, "showCurves");
            runPage.AllowStartWithoutChip = GetBool(pageName, "allowStartWithoutChip");
            runPage.AddCheckBoxTitlesToRunDescription = GetBool(pageName, "addCheckBoxTitlesToRunDescription");
            var runList = GetPageExperimentList(pageName);
            if (runList != null)
            {
                page.ExperimentList.AddRange(runList);
            }
        }

        /// <summary>
        /// Setups the option dialog page.
        /// </summary>
        /// <param name="pageName">ini file section name.</param>
        /// <param name="optionPage">Option page model.</param>
        /// <param name="page">Base page model.</param>
        private void SetupOptionDialogPage(string pageName, OptionsPage optionPage, PageBase page)
        {
            // GetOptionList throws when OptionCount or any option's NextSeq is missing, so an
            // options page cannot be built without both.
            var optionList = GetOptionList(pageName);
            optionPage.OptionList.Clear();
            optionPage.OptionList.AddRange(optionList);
            var optionDialogList = GetPageExperimentList(pageName);
            if (optionDialogList != null)
            {
                page.ExperimentList.AddRange(optionDialogList);
            }
        }

        /// <summary>
        /// Setups the input page.
        /// </summary>
        /// <param name="pageName">ini file section name.</param>
        /// <param name="inputOptionPage">Input page model.</param>
        /// <param name="page">Base page model.</param>
        private void SetupInputPage(string pageName, InputPage inputOptionPage, PageBase page)
        {
            // InputCount is optional, so an input page without it gets an empty input list but
            // still reads its experiments.
            var inputOptionList = GetInputOptionList(pageName);
            inputOptionPage.InputOptionList.Clear();
            inputOptionPage.InputOptionList.AddRange(inputOptionList);
            var inputList = GetPageExperimentList(pageName);
            if (inputList != null)
            {
                page.ExperimentList.AddRange(inputList);
            }
        }

        /// <summary>
        /// Setups the check box page.
        /// </summary>
        /// <param name="pageName">ini file section name.</param>
        /// <param name="checkOptionPage">Check box page model.</param>
        /// <param name="page">Base page model.</param>
        private void SetupCheckBoxPage(string pageName, CheckBoxPage checkOptionPage, PageBase page)
        {
            // Check boxes are loaded before the first and last experiments. Those two go onto the
            // page list, while each box keeps its own experiment list.
            var checkOptionList = GetCheckOptionList(pageName);
            checkOptionPage.CheckOptionList.Clear();
            checkOptionPage.CheckOptionList.AddRange(checkOptionList);

            // This uses plain GetSetting, so the first and last experiment names are not affected
            // by buffer options, unlike the check box contents.
            var firstName = _iniParser.GetSetting(pageName, "FirstExpName");

            var firstExperiemnt = GetExperiment(firstName);
            if (firstExperiemnt != null)
            {
                checkOptionPage.FirstExperiment = true;
                page.ExperimentList.Add(firstExperiemnt);
            }

            var lastName = _iniParser.GetSetting(pageName, "LastExpName");

            var lastExperiemnt = GetExperiment(lastName);
            if (lastExperiemnt != null)
            {
                checkOptionPage.LastExperiment = true;
                page.ExperimentList.Add(lastExperiemnt);
            }
        }

        /// <summary>
        /// Gets the dialog page type from ini definition file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <returns></returns>
        private string GetType(string section)
        {
            return _iniParser.GetSetting(section, "type");
        }

        /// <summary>
        /// Gets the dialog page texts from ini definition file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <returns></returns>
        private string GetText(string section)
        {
            // Joins text1 through textN, where N is the TextCount value. A missing TextCount
            // yields an empty string, and a non-numeric one makes int.Parse throw a
            // FormatException.
            var text = "";
            var textCount = _iniParser.GetSetting(section, "TextCount");
            if (!string.IsNullOrEmpty(textCount))
            {
                var count = int.Parse(textCount, CultureInfo.InvariantCulture);
                for (var i = 1; i <= count; i++)
                {
                    // The separator is added once text is non-empty, so leading empty entries
                    // vanish but later empty entries leave blank lines. With text1 "A", text2
                    // empty and text3 "B", the result is "A", newline, newline, "B".
                    if (!string.IsNullOrEmpty(text))
                    {
                        text += Environment.NewLine;
                    }

                    var dialogPageText = _iniParser.GetSetting(section, "text" + i.ToString(NumberFormatInfo.InvariantInfo));
                    if (!string.IsNullOrEmpty(dialogPageText))
                    {
                        text += dialogPageText;
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// Gets the bool flag from ini definition file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <param name="key">ini file section key name.</param>
        /// <returns></returns>
        private bool GetBool(string section, string key)
        {
            var setting = _iniParser.GetSetting(section, key);
            // bool.TryParse accepts only "true" or "false", in any letter case and with
            // surrounding whitespace. Any other value, such as "1", and any missing value give
            // false.
            if (bool.TryParse(setting, out var result))
            {
                return result;
            }

            return false;
        }

        /// <summary>
        /// Gets the string setting from ini definition file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <param name="key">ini file section key name.</param>
        /// <returns></returns>
        private string GetString(string section, string key)
        {
            return _iniParser.GetSetting(section, key);
        }

        /// <summary>
        /// Get Experiment list of dialog page from ini definition file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <returns></returns>
        private List<Experiment> GetPageExperimentList(string section)
        {
            // A bare ExpName key with a non-empty value is rejected, because GetExperiment returns
            // an object for every non-empty name. Only numbered keys are accepted.
            var control = _iniParser.GetSetting(section, "ExpName");
            if (GetExperiment(control) != null)
            {
                throw new ConfigurationErrorsException("ExpName in '" + section + "' is missing sequence number (merely 'ExpName' is not valid).");
            }

            var experimentList = new List<Experiment>();
            // ExpName1 to ExpName20 are probed on every call. Gaps are allowed, so ExpName1 and
            // ExpName3 give two experiments in that order, and numbers above 20 are never read.
            for (var i = 1; i <= 20; i++)
            {
                var variant = "ExpName" + i.ToString(NumberFormatInfo.InvariantInfo);
                // Numbered entries go through GetSettingWithBufferOptions, while the bare-key
                // check above uses GetSetting.
                var experimentName = _iniParser.GetSettingWithBufferOptions(section, variant);
                var experiment = GetExperiment(experimentName);
                if (experiment != null)
                {
                    experimentList.Add(experiment);
                }
            }

            return experimentList;
        }

        /// <summary>
        /// Gets the list of check boxes from the ini file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <returns></returns>
        private List<CheckBox> GetCheckOptionList(string section)
        {
            var checkBoxList = new List<CheckBox>();
            var checkBoxCount = _iniParser.GetSetting(section, "CheckBoxCount");
            // The count is trimmed, so " 3 " is read as 3. An empty count yields no check boxes
            // rather than an error.
            checkBoxCount = checkBoxCount.Trim();
            if (!string.IsNullOrEmpty(checkBoxCount))
            {
                var boxCount = int.Parse(checkBoxCount, CultureInfo.InvariantCulture);
                for (var i = 1; i <= boxCount; i++)
                {
                    var checkBox = new CheckBox();
                    // Each box has its own sub-section named "page:CheckBoxN", for example
                    // "Prep:CheckBox2". Its fields are read with buffer-aware lookups, unlike
                    // option and radio button fields.
                    var boxSection = section + ":CheckBox" + i.ToString(NumberFormatInfo.InvariantInfo);
                    var boxTitle = _iniParser.GetSettingWithBufferOptions(boxSection, "title");
                    if (!string.IsNullOrEmpty(boxTitle))
                    {
                        checkBox.Title = boxTitle;
                    }

                    var boxTooltip = _iniParser.GetSettingWithBufferOptions(boxSection, "helpText");
                    if (!string.IsNullOrEmpty(boxTooltip))
                    {
                        checkBox.Tooltip = boxTooltip;
                    }

                    var boxState = _iniParser.GetSettingWithBufferOptions(boxSection, "default");
                    // The default state is set only for a valid boolean. Any other value leaves
                    // the box's State as its initial value.
                    if (!string.IsNullOrEmpty(boxState) && bool.TryParse(boxState, out var boolResult))
                    {
                        checkBox.State = boolResult;
                    }

                    // A blank or whitespace-only value sets BufferPosition.None directly instead
                    // of passing the text to the converter.
                    var finalBufferPosition = _iniParser.GetSettingWithBufferOptions(boxSection, "FinalBufferPosition");
                    if (!string.IsNullOrWhiteSpace(finalBufferPosition))
                    {
                        checkBox.FinalBufferPosition = BufferPositionConverter.FromString(finalBufferPosition);
                    }
                    else
                    {
                        checkBox.FinalBufferPosition = BufferPosition.None;
                    }

                    checkBox.ExperimentList.Clear();
                    // Box experiments follow the same ExpName1 to ExpName20 rules, so a bare
                    // ExpName in a check box sub-section also throws.
                    var boxExperimentList = GetPageExperimentList(boxSection);
                    if (boxExperimentList != null)
                    {
                        checkBox.ExperimentList.AddRange(boxExperimentList);
                    }

                    checkBoxList.Add(checkBox);
                }
            }

            return checkBoxList;
        }

        /// <summary>
        /// Gets the options from the ini file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <returns></returns>
        private List<OptionItem> GetOptionList(string section)
        {
            var option = new List<OptionItem>();

            // OptionCount is mandatory here, unlike CheckBoxCount and InputCount. A missing or
            // empty value throws a ConfigurationErrorsException.
            var optionCount = _iniParser.GetSetting(section, "OptionCount");
            if (!string.IsNullOrEmpty(optionCount))
            {
                var boxCount = int.Parse(optionCount, CultureInfo.InvariantCulture);
                for (var i = 1; i <= boxCount; i++)
                {
                    var optionItem = new OptionItem();
                    // Each option has its own sub-section "page:OptionN", for example
                    // "Choose:Option1", formatted with the invariant culture.
                    var optionSection = FormattableString.Invariant($"{section}:Option{i}");
                    var boxTitle = _iniParser.GetSetting(optionSection, "title");
                    if (!string.IsNullOrEmpty(boxTitle))
                    {
                        optionItem.Title = boxTitle;
                    }

                    var boxTooltip = _iniParser.GetSetting(optionSection, "helpText");
                    if (!string.IsNullOrEmpty(boxTooltip))
                    {
                        optionItem.HelpText = boxTooltip;
                    }

                    var boxState = _iniParser.GetSetting(optionSection, "default");
                    if (!string.IsNullOrEmpty(boxState) && bool.TryParse(boxState, out var boolResult))
                    {
                        optionItem.IsDefault = boolResult;
                    }

                    // NextSeq is mandatory for each option. A value "Cleanup" becomes
                    // "DlgSeqCleanup", matching the section prefix that AllSequences searches for.
                    var sequenceName = _iniParser.GetSetting(optionSection, "NextSeq");
                    if (!string.IsNullOrEmpty(sequenceName))
                    {
                        optionItem.Sequence = "DlgSeq" + sequenceName;
                    }
                    else
                    {
                        throw new ConfigurationErrorsException("NextSeq could not be found in '" + optionSection + "'.");
                    }

                    option.Add(optionItem);
                }
            }
            else
            {
                throw new ConfigurationErrorsException("OptionCount could not be found in '" + section + "'.");
            }

            return option;
        }

        /// <summary>
        /// Gets the list of radio buttons from the ini file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <returns></returns>
        private List<RadioButton> GetRadioButtonList(string section)
        {
            var radioButtonList = new List<RadioButton>();
            // Radio buttons have no count key. The loop probes "page:RadioButton1",
            // "page:RadioButton2" and so on, and stops at the first sub-section with no keys.
            var count = 1;
            while (true)
            {
                var boxSection = FormattableString.Invariant($"{section}:{"RadioButton"}{count}");
                var keysFound = _iniParser.GetSectionKeys(boxSection);

                // A gap ends the list: if RadioButton1 and RadioButton3 exist but RadioButton2
                // does not, only one button is returned.
                if (keysFound.Count > 0)
                {
                    var radioButton = new RadioButton();

                    var boxTitle = _iniParser.GetSetting(boxSection, "title");
                    if (!string.IsNullOrEmpty(boxTitle))
                    {
                        radioButton.Title = boxTitle;
                    }

                    var boxHelpText = _iniParser.GetSetting(boxSection, "helpText");
                    if (!string.IsNullOrEmpty(boxHelpText))
                    {
                        radioButton.HelpText = boxHelpText;
                    }

                    var boxTooltip = _iniParser.GetSetting(boxSection, "helpText");
                    if (!string.IsNullOrEmpty(boxTitle))
                    {
                        radioButton.Tooltip = boxTooltip;
                    }

                    var boxState = _iniParser.GetSetting(boxSection, "default");
                    if (!string.IsNullOrEmpty(boxState) && bool.TryParse(boxState, out var boolResult))
                    {
                        radioButton.IsDefault = boolResult;
                    }

                    radioButton.ExperimentList.Clear();
                    // Each button carries its own numbered experiments from its sub-section, read
                    // with the same rules as a page.
                    var boxExperimentList = GetPageExperimentList(boxSection);
                    if (boxExperimentList != null)
                    {
                        radioButton.ExperimentList.AddRange(boxExperimentList);
                    }

                    radioButtonList.Add(radioButton);
                    count++;
                }
                else
                {
                    return radioButtonList;
                }
            }
        }

        /// <summary>
        /// Gets the input box controls from ini definition file.
        /// </summary>
        /// <param name="section">ini file section name.</param>
        /// <returns></returns>
        private List<InputBox> GetInputOptionList(string section)
        {
            var inputOption = new List<InputBox>();
            var inputCount = _iniParser.GetSetting(section, "InputCount");
            if (!string.IsNullOrEmpty(inputCount))
            {
                // The count is parsed with the invariant culture. Each input is read from its own
                // "page:InputN" sub-section, and only non-empty values overwrite the InputBox
                // defaults.
                var boxCount = int.Parse(inputCount, CultureInfo.InvariantCulture);
                for (var i = 1; i <= boxCount; i++)
                {
                    var inputItem = new InputBox();
                    var inputSection = FormattableString.Invariant($"{section}:Input{i}");
                    var boxTitle = _iniParser.GetSetting(inputSection, "title");
                    if (!string.IsNullOrEmpty(boxTitle))
                    {
                        inputItem.Title = boxTitle;
                    }

                    var boxValue = _iniParser.GetSetting(inputSection, "value");
                    if (!string.IsNullOrEmpty(boxValue))
                    {
                        inputItem.Value = boxValue;
                    }

                    var boxValueKey = _iniParser.GetSetting(inputSection, "valueKey");
                    if (!string.IsNullOrEmpty(boxValueKey))
                    {
                        inputItem.ValueKey = boxValueKey;
                    }

                    var boxValueType = _iniParser.GetSetting(inputSection, "valueType");
                    if (!string.IsNullOrEmpty(boxValueType))
                    {
                        inputItem.ValueType = boxValueType;
                    }

                    var boxValueMessage = _iniParser.GetSetting(inputSection, "valueErrorMessage");
                    if (!string.IsNullOrEmpty(boxValueMessage))
                    {
                        inputItem.ValueErrorMessage = boxValueMessage;
                    }

                    var boxInputType = _iniParser.GetSetting(inputSection, "InputType");
                    if (!string.IsNullOrEmpty(boxInputType))
                    {
                        inputItem.InputType = boxInputType;
                    }

                    var boxUnit = _iniParser.GetSetting(inputSection, "UnitText");
                    if (!string.IsNullOrEmpty(boxUnit))
                    {
                        inputItem.Unit = boxUnit;
                    }

                    // NumericValueMaxLength defaults to 5 when absent. When present, it is parsed
                    // with the current culture and a non-numeric value throws.
                    var boxMaxLength = _iniParser.GetSetting(inputSection, "NumericValueMaxLength");
                    if (!string.IsNullOrEmpty(boxMaxLength))
                    {
                        inputItem.NumericValueMaxLength = int.Parse(boxMaxLength);
                    }
                    else
                    {
                        inputItem.NumericValueMaxLength = 5;
                    }

                    inputOption.Add(inputItem);
                }
            }

            return inputOption;
        }

        /// <summary>
        /// Gets the experiment used by the sequence from the Experiment ini file.
        /// </summary>
        /// <param name="experimentName"></param>
        /// <returns></returns>
        private Experiment GetExperiment(string experimentName)
        {
            // A null or empty name returns null. Callers rely on this to treat optional experiment
            // keys as absent.
            if (string.IsNullOrEmpty(experimentName))
            {
                return null;
            }

            var experiment = new Experiment();
            if (!string.IsNullOrEmpty(experimentName))
            {
                experiment.Name = experimentName;
                // Each experiment property sits in its own sub-section named after the experiment:
                // "name:def" holds key def, "name:main" holds key main, and "name:time" holds key
                // time.
                var identifyDef = _iniParser.GetSetting(experimentName + ":def", "def");
                if (!string.IsNullOrEmpty(identifyDef))
                {
                    experiment.Definition = identifyDef;
                }

                var identifyMain = _iniParser.GetSetting(experimentName + ":main", "main");
                if (!string.IsNullOrEmpty(identifyMain))
                {
                    experiment.Main = identifyMain;
                }

                var identifyTime = _iniParser.GetSetting(experimentName + ":time", "time");
                // The time setting may span several lines. It is split on '\n', each line is
                // trimmed, and the line is matched by prefix; lines that match no prefix are
                // ignored.
                var timeStrings = identifyTime.Split(Convert.ToChar("\n", CultureInfo.InvariantCulture)).Select(x => x.Trim()).ToList();
                foreach (var timeString in timeStrings)
                {
                    var trimString = timeString.Trim();
                    // Any line starting with "Time" is handled here, and a later Time line
                    // overwrites an earlier one. "Time=90" sets Time to 90, while "Time=" throws a
                    // ConfigurationErrorsException.
                    if (trimString.StartsWith("Time", StringComparison.OrdinalIgnoreCase))
                    {
                        var values = trimString.Split(new[] { '=' }, 2);
                        if (values[1].Length == 0)
                        {
                            throw new ConfigurationErrorsException("Time value is missing for experiment '" + experimentName + "'.");
                        }

                        experiment.Time = int.Parse(values[1], CultureInfo.InvariantCulture);
                    }
                    else if (trimString.StartsWith("UserDefinedTimeInMinutes", StringComparison.OrdinalIgnoreCase))
                    {
                        // Only the text after the first '=' is kept, and it is trimmed.
                        // "UserDefinedTimeInSeconds = Wait" stores "Wait" as the variable name.
                        var values = trimString.Split(new[] { '=' }, 2);
                        experiment.UserDefinedTimeInMinutesVariableName = values[1].Trim();
                    }
                    else if (trimString.StartsWith("UserDefinedTimeInSeconds", StringComparison.OrdinalIgnoreCase))
                    {
                        var values = trimString.Split(new[] { '=' }, 2);
                        experiment.UserDefinedTimeInSecondsVariableName = values[1].Trim();
                    }
                }
            }

            return experiment;
        }
    }
}
