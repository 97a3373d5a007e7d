namespace Solrato.Platform20.Common.Expressions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using Solrato.Platform20.Common.Logging;

    /// <summary>
    ///  Repository for storing named tokens. </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class TokenMap : ICloneable, IEnumerable<KeyValuePair<String, Token>>
    {
        #region Private Fields

        /// <summary>
        /// interface to name type and name check functions
        /// </summary>
        private StringParser _myVariableNameCheck;

        /// <summary>
        /// The named tokens, keyed by variable name without regard to case.
        /// </summary>
        private readonly Dictionary<String, Token> _table = new Dictionary<String, Token>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the string parser to use for variable name checking.
        /// </summary>
        /// <value>An object that can perform name checking.</value>
        public StringParser VariableNameCheckStringParser
        {
            get
            {
                return this._myVariableNameCheck;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The setter stores a clone, so later changes to the caller's parser do not affect
                // this map, and the map's own parsing state stays private to it.
                this._myVariableNameCheck = value.Clone();
            }
        }

        /// <summary>
        ///  Gets the number of variables in the token map.
        /// </summary>
        /// <value>The number of variables in the token map.</value>
        public int Count
        {
            get
            {
                return this._table.Count;
            }
        }

        /// <summary>
        ///  Gets the collection of values in the token map.
        /// </summary>
        /// <value>The collection of values in the token map.</value>
        public ICollection Tokens
        {
            get
            {
                return this._table.Values;
            }
        }

        /// <summary>
        ///  Gets the collection of variable names in the token map.
        /// </summary>
        /// <value>The collection of variable names in the token map.</value>
        public ICollection Names
        {
            get
            {
                return this._table.Keys;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenMap"/> class.
        /// </summary>
        public TokenMap()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenMap"/> class.
        /// </summary>
        /// <param name="nameChecker">The name checker.</param>
        public TokenMap(StringParser nameChecker)
        {
            if (nameChecker == null)
            {
                throw new ArgumentNullException("nameChecker");
            }

            // Cloned so that the parser state this map mutates during name checks is not shared
            // with the caller.
            this._myVariableNameCheck = nameChecker.Clone();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenMap"/> class.
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source to copy.</param>
        public TokenMap(TokenMap source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // A map built without a name checker copies as one without a checker, so the copy
            // accepts any non-null name just as the source does.
            this._myVariableNameCheck = source._myVariableNameCheck != null ? source._myVariableNameCheck.Clone() : null;

            // Reusing the source comparer keeps lookups in the copy case-insensitive, so "Rate"
            // and "RATE" still resolve to one entry.
            this._table = new Dictionary<String, Token>(source._table.Count, source._table.Comparer);

            foreach (KeyValuePair<String, Token> item in source._table)
            {
                // Each token is cloned so that changing a value in the copy never changes the
                // source map.
                this._table.Add(item.Key, item.Value.Clone());
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///  Sets the value of a variable in the table.  Will add the variable if it is not found in the table.
        /// </summary>
        ///
        /// <param name="name">The name of the variable.</param>
        /// <param name="token">The value that is to be assigned to the variable.</param>
        public void SetVariableValue(String name, Token token)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (token == null)
            {
                throw new ArgumentNullException("token");
            }

            if (Logger.IsInfoEnabled)
            {
                // The whole name and value are written to the log at info level, so any sensitive
                // value stored here appears in the log.
                Logger.Info("SetVariableValue: " + name + "=" + token.GetString(null));
            }

            // With no checker set, any non-null name is accepted without validation.
            if (this._myVariableNameCheck != null)
            {
                // The checker is stateful: the name is loaded into it and then parsed, so one
                // checker must not be used by two threads at once.
                this._myVariableNameCheck.StringToBeParsed = name;

                String trimmedString;

                if (this._myVariableNameCheck.TryGetName(out trimmedString) == false)
                {
                    throw new ExpressionEvaluatorException(
                        ExpressionEvaluatorExceptionType.InvalidVariableName);
                }

                // A valid name must fill the whole string; a valid name followed by extra
                // characters is rejected rather than truncated.
                if (this._myVariableNameCheck.IsEndReached() == false)
                {
                    throw new ExpressionEvaluatorException(
                        ExpressionEvaluatorExceptionType.InvalidVariableName);
                }
            }

            // The indexer replaces an existing entry whose name differs only in case, and keeps
            // the key spelling of the first insertion.
            this._table[name] = token;
        }

        /// <summary>
        /// Sets the value of a variable in the table from a string.
        /// Will add the variable if it is not found in the table.
        /// </summary>
        ///
        /// <param name="name">The name of the variable.</param>
        ///
        /// <param name="value">The value that is to be assigned to the variable.</param>
        public void SetVariableValue(String name, String value)
        {
            this.SetVariableValue(name, new Token(value));
        }

        /// <summary>
        /// Sets the value of a variable in the table from an double.
        /// Will add the variable if it is not found in the table.
        /// </summary>
        ///
        /// <param name="name">The name of the variable.</param>
        ///
        /// <param name="value">The value that is to be assigned to the variable.</param>
        public void SetVariableValue(String name, double value)
        {
            this.SetVariableValue(name, new Token(value));
        }

        /// <summary>
        /// Sets the value of a variable in the table from an boolean.
        /// Will add the variable if it is not found in the table.
        /// </summary>
        ///
        /// <param name="name">The name of the variable.</param>
        ///
        /// <param name="value">The value that is to be assigned to the variable.</param>
        public void SetVariableValue(String name, bool value)
        {
            this.SetVariableValue(name, new Token(value));
        }

        /// <summary>
        ///  Gets the value of a variable.
        /// </summary>
        ///
        /// <param name="name">The name of the variable.</param>
        ///
        /// <param name="token">The value of the variable, if it is set.</param>
        ///
        /// <returns>True if the variable was found, otherwise false.</returns>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1021:AvoidOutParameters", 
            MessageId = "1#")]
        public bool GetVariableValue(String name, out Token token)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // Lookup ignores case, so "x" finds a variable stored as "X".
            return this._table.TryGetValue(name, out token);
        }

        /// <summary>
        ///  returns bool indicating if the variable name exists in the Variables list.
        /// </summary>
        ///
        /// <param name="name">The name of the variable.</param>
        ///
        /// <returns>True if the variable was found, otherwise false.</returns>
        public bool ContainsVariable(String name)
        {
            if (name == null)
            {
                // Unlike the other lookups, a null name yields false here instead of throwing.
                return false;
            }

            return this._table.ContainsKey(name);           
        }

        /// <summary>
        /// Verifies that the name is valid using the name checking object configured in this class.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <returns><c>true</c> if the name is valid; otherwise false.</returns>
        public bool IsVariableNameValid(String name)
        {
            // Mirrors the checks in SetVariableValue but returns false instead of throwing; with
            // no checker every name passes.
            if (this._myVariableNameCheck != null)
            {
                this._myVariableNameCheck.StringToBeParsed = name;

                String trimmedString;

                if (!this._myVariableNameCheck.TryGetName(out trimmedString))
                {
                    return false;
                }

                if (!this._myVariableNameCheck.IsEndReached())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///  Removes a name token combination from the collection.
        /// </summary>
        ///
        /// <param name="name">The name of the variable to remove.</param>
        ///
        /// <exception cref="ExpressionEvaluatorException">
        ///     Thrown when the variable is not found in the dictionary.
        /// </exception>
        public void RemoveVariable(String name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            // Removing a name that is not present is an error rather than a no-op.
            if (!this._table.ContainsKey(name))
            {
                throw new ExpressionEvaluatorException(
                    ExpressionEvaluatorExceptionType.VariableNotFound);
            }

            this._table.Remove(name);
        }

        /// <summary>
        ///  Clears the map of variables.
        /// </summary>
        public void Clear()
        {
            this._table.Clear();
        }

        /// <summary>
        ///  Performs a deep copy of this object. 
        /// </summary>
        ///
        /// <returns>A copy of this TokenMap.</returns>
        public TokenMap Clone()
        {
            return new TokenMap(this);
        }

        /// <summary>
        /// Gets a custom enumerator class for this type.
        /// </summary>
        /// <returns>An enumerator for this class.</returns>
        public IEnumerator GetEnumerator()
        {
            return this._table.GetEnumerator();
        }

        /// <summary>
        /// Gets an IEnumerable custom enumerator class for this type.
        /// </summary>
        /// <returns>An enumerator for this class.</returns>
        IEnumerator<KeyValuePair<String, Token>> IEnumerable<KeyValuePair<String, Token>>.GetEnumerator()
        {
            return this._table.GetEnumerator();
        }

        /// <summary>
        /// Dumps the token variable key value pairs to logger at INFO level.
        /// </summary>
        /// <param name="logger">Logger to send dump to</param>
        public void LogDump(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
               
            // Returns before the loop when info logging is off, so the values are never formatted.
            if (!logger.IsInfoEnabled)
            {
                return;
            }
            
            int index = 0;

            // Dictionary enumeration order is not guaranteed, so the index numbers only label
            // lines within one dump.
            foreach (KeyValuePair<String, Token> pair in this._table)
            {
                KeyValuePair<String, Token> dumpPair = pair;
                Token dumpValue = dumpPair.Value;

                logger.Info(
                    " " 
                    + index.ToString(CultureInfo.InvariantCulture) 
                    + ": "
                    + dumpPair.Key
                    + "="
                    + dumpValue);
                ++index;
                
            }
        }

        /// <summary>
        ///  Returns a String representing the TokenMap.
        /// </summary>
        ///
        /// <returns>A String representing the TokenMap.</returns>
        public String DumpString()
        {
            StringBuilder dumpStr = new StringBuilder(1024);
            int index = 0;

            foreach (KeyValuePair<String, Token> pair in this._table)
            {
                KeyValuePair<String, Token> dumpPair = pair;
                Token dumpValue = dumpPair.Value;

                dumpStr.Append(index.ToString(CultureInfo.InvariantCulture));
                dumpStr.Append(": ");
                dumpStr.Append(dumpPair.Key);
                dumpStr.Append('=');
                // The token is appended through its ToString, so the text shown depends on Token's
                // override.
                dumpStr.Append(dumpValue);
                // A fixed CRLF separator is used rather than Environment.NewLine, so the output is
                // the same on every platform.
                dumpStr.Append("\r\n");
                ++index;
            }

            return dumpStr.ToString();
        }

        /// <summary>
        ///  Clones this object, and returns a copy of itself.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        private Object CloneObject()
        {
            return this.Clone();
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        ///  Performs a deep copy of this object. 
        /// </summary>
        ///
        /// <returns>A copy of this TokenMap.</returns>
        Object ICloneable.Clone()
        {
            return this.CloneObject();
        }

        #endregion

        /// <summary>
        /// The logger for this class' type.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger<Type>(MethodInfo.GetCurrentMethod().DeclaringType);
    }
}
