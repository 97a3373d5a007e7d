using System;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    /// <summary>
    /// Wrapper class to extract strongly typed values from a given IConfigFile
    /// </summary>
	public class TypedConfigFile
	{
		private readonly IConfigFile _file;
		private readonly TwoWayConverterTable<string> _converters = new TwoWayConverterTable<string>();

        /// <summary>
        /// Contains types of converters.
        /// </summary>
		public TwoWayConverterTable<string> Converters
		{
			get { return _converters; }
		}
		
        /// <summary>
        /// Get the file path to the IConfigFile.
        /// </summary>
        /// <returns></returns>
		public string FilePath
		{
			get { return _file.FilePath; }
		}
		
        /// <summary>
        /// Get the file name of the config file.
        /// </summary>
        /// <returns></returns>
		public string FileName
		{
			get { return _file.FileName; }
		}
		
        /// <summary>
        /// Gets the inner config file.
        /// </summary>
		public IConfigFile InnerFile
		{
			get { return _file; }
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="file">The config file to provide</param>
        /// <exception cref="ArgumentNullException">If no file is provided</exception>
		public TypedConfigFile(IConfigFile file)
		{
			if (file == null)
				throw new ArgumentNullException("file");
			_file = file;
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="file">The ConfigFile object</param>
        /// <param name="converters">The converters as a two way converter table.</param>
		public TypedConfigFile(IConfigFile file, TwoWayConverterTable<string> converters)
			: this(file)
		{
			// The supplied table is stored as-is, so subsections created from this file share it
			// and any converter added later affects all of them.
			_converters = converters;
		}

		/// <summary>
		/// Retrieves the typed configuration value for a leaf path.
		/// Throws an exception if the value could not be found or converted.
		/// </summary>
		/// <typeparam name="T">The type to cast the value to</typeparam>
		/// <param name="path">The path within the underlying XML file</param>
		/// <returns>The value</returns>
		public T Get<T>(string path)
		{
			T val;
		
			// With throwException true, a missing entry or an unregistered type throws inside
			// TryGetConfig. Reaching the throw after it means every registered converter failed.
			if (TryGetConfig(path, out val, true))
				return val;

			throw new ConfigurationException(ConfigurationExceptionType.InvalidSectionFormat, path, typeof(T).FullName);
		}

		/// <summary>
		/// Tries to retrieve a typed configuration value given the path
		/// </summary>
		/// <typeparam name="T">The type to cast the value to</typeparam>
		/// <param name="path">The path in the XML</param>
		/// <param name="value">The found variable is set to value parameter upon success</param>
		/// <returns>true if the variable exist; false if the variable could not be found or converted</returns>
		public bool TryGet<T>(string path, out T value)
		{
			return TryGetConfig(path, out value, false);
		}

		/// <summary>
		///  Retrieves the typed configuration value given the path, returns a default value if the value could not be found or converted
		/// </summary>
		/// <typeparam name="T">The type to cast the value to</typeparam>
		/// <param name="path">The path to the value in the xml file</param>
		/// <param name="defaultValue">The default value returned upon a failure</param>
		/// <returns>The value if it was found or converted; otherwise the default value is returned</returns>
		public T GetDefault<T>(string path, T defaultValue)
		{
			T val;
			return TryGetConfig(path, out val, false) ? val : defaultValue;
		}

		/// <summary>
		///  Retrieves the typed configuration value given the path, returns the type's default value if the value could not be found or converted
		/// </summary>
		/// <typeparam name="T">The type to cast the value to</typeparam>
		/// <param name="path">The path to the value in the xml file</param>
		/// <returns>The value if it was found or converted; otherwise the type's default value is returned</returns>
		public T GetDefault<T>(string path)
		{
			return GetDefault(path, default(T));
		}

        /// <summary>
        /// Gets the subsection at the specified path and returns it as a TypedConfigFile.
        /// </summary>
        /// <param name="path">The path in the underlying file</param>
        /// <returns></returns>
        public TypedConfigFile GetSubsectionAsTypedConfigFile(string path)
        {
            // The child reuses this file's converter table rather than getting a fresh one.
            return new TypedConfigFile(_file.GetSubsectionAsConfigFile(path), Converters);
        }

		private bool TryGetConfig<T>(string path, out T value, bool throwException)
		{
			value = default(T);

			var genericType = typeof(T);
			// The entry is the node's full OuterXml, markup included, so converters receive the
			// element text rather than just its inner value.
			var configEntry = _file.GetEntry(path);

			if (throwException)
			{
				if (configEntry == null)
					throw new ConfigurationException(ConfigurationExceptionType.ConfigurationNotFound, path);
				if (!_converters.Converters.Has(genericType))
					throw new ConfigurationException(ConfigurationExceptionType.InvalidSectionConversion, genericType.FullName);
			}
			else
			{
				// Unlike the throwing path, a missing entry or type simply returns false here.
				if (configEntry == null || !_converters.Converters.Has(genericType))
					return false;
			}

			// Has is checked first, so TryConvert is only reached for a registered type; its
			// result still reports whether the conversion itself succeeded.
			return _converters.Converters.TryConvert(configEntry, out value);
		}
    }
}
