namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
	/// <summary>
	/// The different reasons for configuration exceptions
	/// </summary>
	public enum ConfigurationExceptionType
	{
        /// <summary>
        /// When the configuration name could not be found.
        /// </summary>
		ConfigurationNotFound,

        /// <summary>
        /// The configuration could not be saved.
        /// </summary>
		ConfigurationCouldNotBeSaved,

        /// <summary>
        /// The configuration format is invalid.
        /// <example>
        /// I.e. files cannot be found or the format is wrong
        /// </example>
        /// </summary>
		InvalidConfiguration,

        /// <summary>
        /// When a value format is wrong, like casting from integer to string.
        /// </summary>
		InvalidSectionFormat,

        /// <summary>
        /// When a setting format is wrong, like casting from integer to string.
        /// </summary>
		InvalidSettingFormat,

        /// <summary>
        /// When a section could not be found.
        /// </summary>
		SectionNotFound,

        /// <summary>
        /// When adding a section that already exists.
        /// </summary>
		SectionAlreadyExist,

        /// <summary>
        /// When a setting is accessed, but not found.
        /// </summary>
		SettingNotFoundInSection,

        /// <summary>
        /// When adding a setting when it already exists in a section.
        /// </summary>
		SettingAlreadyExistInSection,

        /// <summary>
        /// When you attempt to change a config file that is read only.
        /// </summary>
		IsReadOnly,

        /// <summary>
        /// When a file is write enabled, but no path have been assigned.
        /// </summary>
		NoFilePath,
        
        /// <summary>
        /// When conversion between a section type and the TypedConfigFile fails
        /// </summary>
        InvalidSectionConversion
	}
}
