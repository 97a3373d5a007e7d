using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Control.MDLEditor.ViewModels
{
    /// <inheritdoc />
    /// <summary>
    /// Gets or sets a <see cref="T:Solrato.Platform20.DAL.Entity.Models.MethodTemplate" /> and provides a set of <see cref="T:System.Windows.Input.ICommand" />s for Method instance.
    /// </summary>
    public partial class MethodViewModel : ValidationBase
    {
        private readonly IMdlPrerunnerProvider _mdlPrerunnerProvider;
        
        private MethodTemplate _model;
        private static int FindErrorLenght(string mdlString, int errorIndex)
        {
            // Only the text length comes from the normalized copy; the search below runs on the
            // original string. Since MdlCode is always stored with CRLF endings, both have the
            // same length.
            string normalizedMdl = mdlString.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            // The error runs up to the next carriage return or space. For "abc def" with
            // errorIndex 0, the length is 3. An errorIndex past the end of the string makes
            // IndexOfAny throw.
            int endIndex = mdlString.IndexOfAny(new char[] { '\r', ' ' }, errorIndex);
            if (endIndex != -1)
            {
                return endIndex - errorIndex;
            }
            // When no carriage return or space follows, the error runs to the end of the text.
            return normalizedMdl.Length - errorIndex;
        }
        /// <summary>
        /// Turns a line number and a character index into an absolute offset in MdlCode. Each line
        /// read adds its length plus 2 for the CRLF that ReadLine strips. With lines "ab" and
        /// "cde", an error on line 2 at index 1 gives 4 + 1 = 5.
        /// </summary>
        private static int FindStringIndex(string mdlString, MdlSyntaxError errorMessage)
        {
            // Line endings are forced to CRLF so that the fixed "+ 2" in the loop matches the text
            // the editor selects in.
            using (System.IO.StringReader stringReader = new System.IO.StringReader(mdlString.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n")))
            {
                string line;
                int linesRead = 0;
                int offset = 0;
                // Stops once LineNumber - 1 lines are counted. A LineNumber of 0 or 1 counts no
                // lines. A line number past the last line stops at the end of the text.
                while ((line = stringReader.ReadLine()) != null && linesRead < errorMessage.LineNumber - 1)
                {
                    linesRead++;
                    offset += line.Length + 2;
                }
                // CharIndex is assumed to be 0-based within its line.
                return offset + errorMessage.CharIndex;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Solrato.Platform20.Control.MDLEditor.ViewModels.MethodViewModel" /> class.
        /// </summary>
        /// <param name="method">The <see cref="T:Solrato.Platform20.DAL.Entity.Models.MethodTemplate" /> of the instance.</param>
        /// <param name="isReadOnly">Override the read only property of the instance.</param>
        /// <param name="controlSoftware">The <see cref="T:Solrato.Platform20.Control.Interfaces.IControlSoftware" /> that should be used for this instance.</param>
        /// <param name="mdlPrerunnerProvider">The provider containing instrument specific<see cref="T:Solrato.Platform20.Control.Interfaces.Mdl.IMdlPrerunner" />s.</param>
        public MethodViewModel(MethodTemplate method, bool isReadOnly, IControlSoftware controlSoftware, IMdlPrerunnerProvider mdlPrerunnerProvider)
        {
            Model = method ?? throw new ArgumentNullException(nameof(method));
            IsReadOnly = isReadOnly;
            ShowErrors = false;
            Model = method;
            // The definition is expected to be XML whose first node is an element; its text,
            // including CDATA, is the script. Any other first node (a comment, for example) makes
            // the cast throw.
            MdlCode = ((XElement)XDocument.Parse(method.Definition).FirstNode).Value;
            ControlSoftware = controlSoftware;
            AdjustMethodCommand = new DelegateCommand(AdjustMethod, CheckAdjustMethod);
            OpenFromFileCommand = new DelegateCommand(OpenFromFile, () => true);
            _mdlPrerunnerProvider = mdlPrerunnerProvider;
        }

        /// <summary>
        /// Gets or sets the method template.
        /// </summary>
        /// <value>The method template.</value>
        public MethodTemplate Model
        {
            get
            {
                // Pending edits are written back into the template every time Model is read. A
                // template that was not changed keeps its original Definition text.
                if (IsDirty)
                {
                    // The script is wrapped in CDATA, so markup characters need no escaping.
                    _model.Definition = new XElement("MDLCode", new XCData(MdlCode)).ToString(SaveOptions.None);
                }

                return _model;
            }
            set
            {
                if (ReferenceEquals(_model, value))
                {
                    return;
                }

                _model = value;
                RaisePropertyChanged(() => Model);
            }
        }

        private bool _showErrors;
        /// <summary>
        /// Gets or sets a value indicating whether the validation errors shoud be shown.
        /// </summary>
        /// <value><c>true</c> if the validation errors shoud be shown; otherwise, <c>false</c>.</value>
        public bool ShowErrors
        {
            get => _showErrors;
            set
            {
                if (_showErrors == value)
                {
                    return;
                }

                _showErrors = value;
                RaisePropertyChanged(() => ShowErrors);
            }
        }



        /// <summary>
        /// Gets a value indicating whether this instance has any changes.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty { get; internal set; }



        /// <summary>
        /// Gets the adjust method command.
        /// </summary>
        /// <value>The adjust method command.</value>
        public DelegateCommand AdjustMethodCommand { get; private set; }


                /// <summary>
        /// Gets the open method from file command.
        /// </summary>
        /// <value>The open method from file command.</value>
        public DelegateCommand OpenFromFileCommand { get; private set; }

        private IControlSoftware ControlSoftware { get; set; }

        private bool _isReadOnly;

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                if (_isReadOnly == value)
                {
                    return;
                }

                _isReadOnly = value;
                RaisePropertyChanged(() => IsReadOnly);

            }
        }

        private string _mdlCode;
        public string MdlCode
        {
            get => _mdlCode;
            set
            {
                // The check runs before line endings are normalized. Setting the same text with LF
                // endings therefore still counts as a change.
                if (value == _mdlCode)
                {
                    return;
                }
                
                // The first assignment, made by the constructor, loads the script and does not
                // mark the instance dirty. Later changes do, and IsDirty is never reset here.
                if (_mdlCode != null)
                {
                    IsDirty = true;
                }

                // Converts LF, CR and CRLF endings to CRLF. FindStringIndex and FindErrorLenght
                // rely on this.
                _mdlCode = Regex.Replace(value, @"\n|\r\n?", "\r\n");
                RaisePropertyChanged(() => MdlCode);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the MDL is focused.
        /// </summary>
        /// <value><c>true</c> if the MDL is focused; otherwise, <c>false</c>.</value>
        public bool IsMdlCodeFocused { get; set; }


        /// <summary>
        /// Selections the start MDL code.
        /// </summary>
        /// <value>The selection start MDL code.</value>
        public int SelectionStartMdlCode { get; set; }

        /// <summary>
        /// Selections the length MDL code.
        /// </summary>
        /// <value>The SelectionLength MDL code.</value>
        public int SelectionLengthMdlCode { get; set; }

        private ObservableCollection<MdlSyntaxError> _mdlErrors;

        /// <summary>
        /// Gets a list of the MDL code errors already found for the current MDL code.
        /// </summary>
        /// <value>A list with the MDL code errors.</value>
        public ObservableCollection<MdlSyntaxError> MdlErrors
        {
            get => _mdlErrors;
            private set
            {
                _mdlErrors = value;
                RaisePropertyChanged(() => MdlErrors);
            }
        }

        private MdlSyntaxError _selectedMdlerror;
        /// <summary>
        /// Gets or sets the selected MDL error.
        /// </summary>
        /// <value>The selected MDL error.</value>
        public MdlSyntaxError SelectedMdlError
        {
            get => _selectedMdlerror;
            set
            {
                if (ReferenceEquals(_selectedMdlerror, value))
                {
                    return;
                }

                _selectedMdlerror = value;

                // Clearing the selection leaves the text selection unchanged and raises no
                // notification.
                if (_selectedMdlerror == null)
                {
                    return;
                }

                // The start must be computed first, because the length is measured from it.
                SelectionStartMdlCode = FindStringIndex(MdlCode, _selectedMdlerror);
                SelectionLengthMdlCode = FindErrorLenght(MdlCode, SelectionStartMdlCode);
                IsMdlCodeFocused = true;

                // These properties have no change notification of their own, so the view learns of
                // them only through these calls.
                RaisePropertyChanged(() => SelectedMdlError);
                RaisePropertyChanged(() => SelectionStartMdlCode);
                RaisePropertyChanged(() => SelectionLengthMdlCode);
                RaisePropertyChanged(() => IsMdlCodeFocused);
            }
        }

        /// <summary>
        /// A new list of view models is built on every read. Selection is therefore compared with
        /// Equals, not by reference.
        /// </summary>
        public IReadOnlyCollection<MdlPrerunnerViewModel> MdlPrerunners => _mdlPrerunnerProvider.AvailableInstrumentKeys
            .Select(k => new MdlPrerunnerViewModel(k, _mdlPrerunnerProvider.GetMdlPrerunner(k))).ToList();

        private MdlPrerunnerViewModel _selectedMdlPrerunner;
        public MdlPrerunnerViewModel SelectedMdlPrerunner
        {
            get
            {
                // A stored selection that is no longer offered is replaced. The fallback is the
                // prerunner for the current instrument, then the first one available, and null
                // when the list is empty.
                if (MdlPrerunners.Any(p => Equals(p, _selectedMdlPrerunner)))
                {
                    return _selectedMdlPrerunner;
                }

                // A missing instrument maps to an empty key.
                var currentInstrumentKey = ControlSoftware.Instrument?.InstrumentKey ?? string.Empty;
                var prerunner = MdlPrerunners.FirstOrDefault(vm=> Equals(vm.InstrumentKey, currentInstrumentKey));

                _selectedMdlPrerunner = prerunner ?? MdlPrerunners.FirstOrDefault();
                return _selectedMdlPrerunner;
            }
            set
            {
                if (Equals(value, _selectedMdlPrerunner))
                {
                    return;
                }

                _selectedMdlPrerunner = value;
                RaisePropertyChanged(() => SelectedMdlPrerunner);
            }
        }

        public MdlMethodData PrerunMethod()
        {
            // Throws when no prerunner is selected. Callers should check CanPrerunMethod first.
            var methodData = _mdlPrerunnerProvider.GetMdlPrerunner(SelectedMdlPrerunner.InstrumentKey).Prerun(MdlCode);
            MdlErrors = new ObservableCollection<MdlSyntaxError>(methodData.Errors);
            // The error list opens only when the pre-check found errors.
            ShowErrors = MdlErrors.Count != 0;

            return methodData;
        }

        public bool CanPrerunMethod()
        {
             return SelectedMdlPrerunner != null;
        }
        
        /// <summary>
        /// Checks if the method can be adjusted
        /// </summary>
        /// <returns><c>true</c> if Adjust method is allowed; otherwise, <c>false</c>.</returns>
        private bool CheckAdjustMethod()
        {
            return !string.IsNullOrEmpty(MdlCode);
        }

        /// <summary>
        /// Perform further operations when the <see cref="P:Solrato.Platform20.Control.MDLEditor.ViewModels.MethodViewModel.AdjustMethodCommand" /> is executed.
        /// </summary>
        private void AdjustMethod()
        {
            // Assigning through the property marks the instance dirty if the control software
            // changed the text.
            MdlCode = ControlSoftware.AdjustMethod(MdlCode);
        }

        /// <summary>
        /// Replaces the MDL code with the text of a file the user picks; cancelling keeps the code.
        /// </summary>
        private void OpenFromFile()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "MDL files (*.mdl)|*.mdl|All files (*.*)|*.*", DefaultExt = ".mdl", Title = "Open from file" };
            if (dialog.ShowDialog() == true)
            {
                MdlCode = System.IO.File.ReadAllText(dialog.FileName);
            }
        }

        /// <summary>
        /// Gets the name of the Step.
        /// </summary>
        /// <value>The name.</value>
        public static string StepName => "Method Definition";


    }
}
