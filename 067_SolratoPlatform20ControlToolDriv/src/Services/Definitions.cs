namespace Solrato.Platform20.Control.ToolDriver.Services
{
    public static class Definitions
    {
        //key names used to describe a tool version
        public const string KeyName = "name";
        /// <summary>
        /// Key strings must match the tool definition text exactly, since they are the names looked
        /// up in it.
        /// </summary>
        public const string KeyShowCurves = "showCurves";
        public const string KeyRack1 = "Rack1";
        public const string KeyRack2 = "Rack2";
        public const string KeySupportedRacks1 = "SupportedRacks1";
        public const string KeySupportedRacks2 = "SupportedRacks2";

		public const string KeyTitle = "title";
        public const string KeyHelpText = "helpText";
		public const string KeyType = "type";
		public const string KeyText = "text";
		public const string KeyRadioButton = "RadioButton";
		public const string KeyDefault = "default";
        public const string KeyUserConfirmationBeforeClose = "UserConfirmationBeforeClose";

        /// <summary>
        /// This flag and a buffer position other than Unspecified are both needed before a buffer
        /// command is added.
        /// </summary>
        public const string KeySupportBufferSelection = "SupportBufferSelection";
        public const string KeyDoNotAutomaticallyPrimeBuffer = "DoNotAutomaticallyPrimeBuffer";
        public const string KeyFinalBufferPosition = "FinalBufferPosition";

        public const string KeyWidth = "width";
        public const string KeyAllowStartWithoutChip = "allowStartWithoutChip";
        public const string KeyAddCheckBoxTitlesToRunDescription = "addCheckBoxTitlesToRunDescription";

        public const string KeyDefinition = "def";
        public const string KeyMain = "main";
		public const string KeyTime = "time";
		public const string KeyValue = "value";
		public const string KeyValueKey = "valueKey";
		public const string KeyValueType = "valueType";
        public const string KeyValueErrorMessage = "valueErrorMessage";
		public const string KeyInputType = "InputType";
		public const string KeyUnit = "UnitText";
        public const string KeyNumericValueMaxLength = "NumericValueMaxLength";

		//value types recognized by input pages
		public const string ValueTypeString = "string";  //shows a text box and accept strings.
		public const string ValueTypeInteger = "integer";  //shows a text box and accept only integers
		public const string ValueTypeDouble = "double";  //shows a text box and accept only integers and decimal
		/// <summary>
		/// Everything after this prefix is used as the pattern.
		/// </summary>
		public const string ValueTypeRegexPrefix = "regex:";   //input box only accepts strings that validate against this regular expression; the regexp engine knows how to handle it: "regex:[0-9a-zA-Zåäö]". Begin the regex with "\" (backslash) to allow leading spaces.

		//used to keep track of the next sequence when creating the method.
		public const string IniKeyNextSeq = "NextSeq";

		/// <summary>
		/// A key to use when adding a command to run a direct buffer selector as part of the
		/// form that is used as part of a run.
		/// </summary>
		public const string KeyAutomaticBufferSelectorCommand = "AutomaticBufferSelectorCommand";

        //MDL Keys

        public const string MdlBuffer = "Buffer";
        public const string MdlExperiment = "Experiment";
		public const string MdlMain = "Main";
		public const string MdlNotify = "Notify";
		/// <summary>
		/// The mixed casing does no harm, because it is only compared ignoring case or after
		/// upper-casing.
		/// </summary>
		public const string MdlOptions = "optIons";
		public const string MdlReady = "Ready";
		/// <summary>
		/// The buffer command is placed after "." plus this marker when the main lines hold no
		/// options line.
		/// </summary>
		public const string MdlStart = "Start";

    }
}
