/*
 * Stores named variables with string values and substitutes those values into text. Variables
 * keeps a list in insertion order for indexing, enumeration and tie-breaking during substitution.
 * It also keeps a case-insensitive dictionary for lookup by name, and TryAdd keeps the two in
 * step. InsertVariableValues replaces names left to right. ContainsConflictingNames reports names
 * that contain other names, because those make substitution ambiguous.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.Exceptions;

using System.Diagnostics.CodeAnalysis;

#nullable disable 


#region Variables 

#pragma warning disable CS1591


namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// A named variable that may have a string representation.
    /// ICloneable.
    /// </summary>
    public class Variable : ICloneable
    {
        public string Name { get; protected set; }
        internal ArgumentDefinitionBase ArgumentDefinition { get; set; }
        public bool IsInternalVariable { get; set; }

        public Variable(string variableName)
        {
            Name = variableName;
        }

        /// <summary>
        /// If not a simple string this value must be updated when inserting the variable in a string.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Check if parameterValue can be accepted as a value for the variable
        /// </summary>
        internal bool IsSyntaxOk(string parameterValue, PrerunContext context, ref string errorText)
        {
            // A variable without an argument definition accepts any value.
            if (ArgumentDefinition == null)
                return true;
            return ArgumentDefinition.IsSyntaxOk(parameterValue, context, ref errorText);
        }

        #region ICloneable

        public object Clone()
        {
            // The shallow copy shares the ArgumentDefinition instance with the original.
            return MemberwiseClone();
        }
        #endregion


    }
}


namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Dictionary-like collection of Variable objects.
    /// Implements IEnumerable&lt;Variable&gt; and ICloneable
    /// </summary>
    public class Variables : IEnumerable<Variable>, ICloneable
    {
        private Dictionary<string, Variable> theDictionary = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
        private List<Variable> theList = new List<Variable>();
        private Dictionary<string, string> _conflictingNames;

        #region Collection Methods

        /// <summary>
        /// Adds a Variable object to this collection.
        /// </summary>
        /// <returns> True if the has been added, false if it was already in this collection (on variable.Name).</returns>
        public bool TryAdd(Variable variable)
        {
            if (variable == null)
                throw new ArgumentNullException(nameof(variable));
            // A name that is already present, in any letter case, is rejected and the list is left
            // unchanged.
            if (theDictionary.ContainsKey(variable.Name))
                return false;
            theList.Add(variable);
            theDictionary.Add(variable.Name, variable);
            return true;
        }

        public void AddIfMissing(string name, bool isInternalVariable = false)
        {
            if (!theDictionary.ContainsKey(name))
            {
                Variable varOb = new Variable(name) {IsInternalVariable = isInternalVariable};
                this.TryAdd(varOb);
            }
        }

        public Variable this[int index]
        {
            get { return theList[index]; }
        }

        /// <summary>
        /// Unlike TryGetVariable, this indexer throws KeyNotFoundException for an unknown name.
        /// </summary>
        public Variable this[string name] => theDictionary[name];

        public bool TryGetVariable(string name,out Variable returnedVariable)
        {
            return theDictionary.TryGetValue(name, out returnedVariable);
        }

        /// <summary>
        /// Implements insertion of variable values for the parameters of this command.
        /// Returns the text with all variables substituted.
        /// </summary>
        public string InsertVariableValues(string textWithVariables)
        {
            int chpos;
            string varText = textWithVariables;

            StringBuilder sb = new StringBuilder();

            // Each pass finds the earliest occurrence of any name in the remaining text. On a tie,
            // the variable added first wins because the comparison is strict. For example, with
            // %v=1 added before %var=2, the text "a%var" becomes "a1ar".
            while (true)
            {
                Variable varOb = null;
                int foundPos = Int32.MaxValue; // search as far away as possible in the string
                foreach (Variable theVariable in theList)
                {
                    chpos = varText.IndexOf(theVariable.Name, StringComparison.OrdinalIgnoreCase);  // case insensitive search
                    if (chpos != -1 && chpos < foundPos)  // we save the one that appears first in the string
                    {
                        varOb = theVariable;
                        foundPos = chpos;
                    }
                }
                
                if (varOb == null)  // no more variable we are at the end of the string
                {
                    sb.Append(varText);
                    return sb.ToString();
                }

                // The text before the match is copied unchanged.
                if (foundPos > 0)
                    sb.Append(varText.Substring(0, foundPos));

                // A null Value appends nothing.
                sb.Append(varOb.Value);
                // Scanning continues after the name, so an inserted value is never searched again
                // for further names.
                varText = varText.Substring(foundPos + varOb.Name.Length);
            }
        }

        public string SubstituteVariables(string text,bool allowMultipleVariables)
        {
            // Without multiple-variable mode, the whole text must equal a variable name, ignoring
            // case.
            if (allowMultipleVariables)
                return InsertVariableValues(text);
            if (TryGetVariable(text, out Variable varOb))
            {
                // A known variable whose Value was never set is a runtime error here. In
                // InsertVariableValues it would instead be replaced by nothing.
                if (varOb.Value == null)
                    throw new RuntimeException("No variable value available for: " + text);
                return varOb.Value;
            }
            // Text that is not a variable name is returned as it is.
            return text;
        }

        public bool Contains(string name)
        {
            return theDictionary.ContainsKey(name);
        }

        public int Count => theList.Count;
        #endregion

        #region IEnumerable<Variable> Members

        public IEnumerator<Variable> GetEnumerator()
        {
            return theList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return theList.GetEnumerator();
        }

        #endregion
        internal bool ContainsConflictingNames(string valueString, PrerunContext context, ref string errorMessage)
        {
            // A null map means the pairs have not been computed yet. An empty map means they were
            // computed and no name contains another.
            if (_conflictingNames?.Count == 0)
                return false;
            // The map is built once, from the variables present at the first call.
            if (_conflictingNames == null)
            {
                _conflictingNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < theList.Count; i++)
                {
                    string thisName = theList[i].Name;
                    for (int j = 0; j < theList.Count; j++)
                    {
                        string otherName = theList[j].Name;
                        // Each name maps to the first other name it contains. For example,
                        // %variable maps to %v.
                        if (i != j && thisName.IndexOf(otherName, StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            _conflictingNames[thisName] = otherName;
                            break;
                        }
                    }
                }
            }
            foreach (string ckey in _conflictingNames.Keys)
            {
                // The search looks only for names that contain another name. The first one found
                // in the value is reported.
                int pos = valueString.IndexOf(ckey, StringComparison.OrdinalIgnoreCase);
                if (pos != -1)
                {
                    string conflictingValue = _conflictingNames[ckey];
                    errorMessage = $"Conflicting variable names: '{ckey}' or '{conflictingValue}'. A variable name cannot be a part of another name. Ex. %v and %variable. Hint: Use %v% and %variable%.";
                    // Moving the token start by the match offset places the error position at the
                    // conflicting name inside the token.
                    context.Parser.TokenStartCharIndex += pos;
                    return true;
                }
            }
            return false;
        }

        #region ICloneable Members
        /// <summary>
        /// The clone copies the conflict map and clones each variable. Setting a Value on the clone
        /// therefore leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            Variables clone = new Variables();
            if (_conflictingNames != null)
            {
                clone._conflictingNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var kvp in _conflictingNames)
                {
                    clone._conflictingNames[kvp.Key] = kvp.Value;
                }
            }
            foreach (Variable v in theList)
            {
                if (v.Clone() is Variable theVariable)
                {
                    clone.theList.Add(theVariable);
                    clone.theDictionary[theVariable.Name] = theVariable;
                }
            }
            return clone;
        }

        #endregion
    }
}
#endregion

#pragma warning restore CS1591
