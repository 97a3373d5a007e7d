/*
 * Describes how a single parameter of a method command is defined and validated, and how the
 * definitions of a variable's uses are merged. ParseAndCreate turns a definition line such as "INT
 * 0 100" into a concrete subclass, and each subclass checks literal values in IsSyntaxOk. Prerun
 * is the entry point for a value: it either checks the literal or passes a referenced variable to
 * TryInheritVariableType. That method merges the parameter's definition into the variable's stored
 * one by calling TryGetMostRestrictedArgumentType to pick a common type and then
 * TryCreateRestrictedArgumentType to narrow ranges and character sets, so every use of a variable
 * narrows what it may hold.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    abstract class ArgumentDefinitionBase
    {
        #region Variables
        /// <summary>
        /// Type tag used for the compatibility lookups below; TryGetMostRestrictedArgumentType
        /// combines two tags with bitwise OR, so the lookup depends on each tag being a distinct
        /// flag value.
        /// </summary>
        public ArgumentTypeIds TypeId { get; set; }

        /// <summary>
        /// True when any bit of the tag falls inside NumericMask.
        /// </summary>
        public bool IsNumeric { get { return (TypeId & ArgumentTypeIds.NumericMask) != 0; } }

        /// <summary>
        /// The defaults span the whole double range, so a definition that never sets bounds places
        /// no limit on the value; integer types round them in TryCreateRestrictedArgumentType.
        /// </summary>
        public double MinValue { get; set; } = Double.MinValue;

        public double MaxValue { get; set; } = Double.MaxValue;

        /// <summary>
        /// Length bounds; Str and QStr merging takes the smaller MaxLength, while MinLength is not
        /// merged.
        /// </summary>
        public uint MinLength { get; set; } = 1;
        public uint MaxLength { get; set; } = 255;

        /// <summary>
        /// An empty string means no character restriction: GetCommonCharacters returns the other
        /// side unchanged when one side is empty.
        /// </summary>
        public string AllowedCharacters { get; set; } = "";

        /// <summary>
        /// The constructor sets this to true; command definitions turn it off for arguments that
        /// must be literals, and TryInheritVariableType then rejects variables.
        /// </summary>
        public bool AllowVariableValues { get; set; }

        public virtual bool IsEmptyArgumentSupported => false;

        /// <summary>
        /// Quoted types treat the value as free text, which changes how Prerun looks for variables.
        /// </summary>
        public virtual bool NeedsToBeQuoted => false;

        public virtual bool NeedsToBeCompiled => false;
        #endregion // Properties

        protected ArgumentDefinitionBase(ArgumentTypeIds typeId)
        {
            TypeId = typeId;
            AllowVariableValues = true;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal static ArgumentDefinitionBase ParseAndCreate(string definitionString)
        {
            // Parses a definition line: the first token chooses the type case-insensitively, so
            // "int" and "INT" both match, and the subclass constructor takes the remaining tokens
            // from the same parser. Example: "REAL 0 5" reads "REAL" here and gives the parser,
            // positioned before "0 5", to RealArgumentDefinition.
            var parser = new StringParser(definitionString);
            // Get the type
            string typeString;
            if (!parser.TryGetNextToken(out typeString))
            {
                // An empty definition line has no type token and is reported as an ini-file syntax
                // error, not as a null result.
                throw new IniFileSyntaxException("Missing parameter data type");
            }

            switch (typeString.ToUpperInvariant())
            {
                case "INT":
                    return new IntArgumentDefinition(parser);

                case "REAL":
                    return new RealArgumentDefinition(parser);

                case "TIME":
                    return new TimeArgumentDefinition(parser);

                case "STR":
                    return new StrArgumentDefinition(parser);

                case "QSTR":
                    return new QStrArgumentDefinition(parser);

                case "FLAG":
                    return new FlagArgumentDefinition(parser);

                case "FINT":
                    return new FIntArgumentDefinition(parser);

                case "POS":
                    return new PosArgumentDefinition(parser);

                case "CHAR":
                    return new CharArgumentDefinition(parser);

                case "CINT":
                    return new CIntArgumentDefinition(parser);

                case "CPOS":
                    return new CPosArgumentDefinition(parser);

                case "SEQ":
                    return new SeqArgumentDefinition(parser);

                case "REG":
                    // REG is built by a factory method rather than a constructor, unlike the other
                    // types.
                    return RegArgumentDefinition.CreateRegArgumentDefinitionFromParser(parser);

                default:
                    throw new IniFileSyntaxException("Invalid parameter data type: " + typeString);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "A switch statement is the clearest way to solve this problem")]
        internal static bool TryGetMostRestrictedArgumentType(ArgumentTypeIds first, ArgumentTypeIds second, out ArgumentTypeIds mostRestrictedType)
        {
            // Identical tags always combine to themselves, so the OR-based cases below only ever
            // see two different tags.
            if (first == second)
            {
                mostRestrictedType = first;
                return true;
            }

            // The OR of the two tags serves as an order-independent key: Int|Time matches whether
            // Int came first or second.
            switch (first | second)
            {
                case ArgumentTypeIds.Int | ArgumentTypeIds.Time:
                    mostRestrictedType = ArgumentTypeIds.Int;
                    break;

                case ArgumentTypeIds.Int | ArgumentTypeIds.Real:
                    mostRestrictedType = ArgumentTypeIds.Int;
                    break;

                case ArgumentTypeIds.Int | ArgumentTypeIds.FInt:
                case ArgumentTypeIds.Int | ArgumentTypeIds.CInt:
                case ArgumentTypeIds.FInt | ArgumentTypeIds.CInt:
                    mostRestrictedType = ArgumentTypeIds.Int;
                    break;

                case ArgumentTypeIds.Real | ArgumentTypeIds.Time:
                case ArgumentTypeIds.Real | ArgumentTypeIds.FInt:
                case ArgumentTypeIds.Real | ArgumentTypeIds.CInt:
                    mostRestrictedType = ArgumentTypeIds.Int;
                    break;

                case ArgumentTypeIds.Int | ArgumentTypeIds.Str:
                case ArgumentTypeIds.Int | ArgumentTypeIds.QStr:
                    mostRestrictedType = ArgumentTypeIds.Int;
                    break;

                case ArgumentTypeIds.Str | ArgumentTypeIds.CInt:
                case ArgumentTypeIds.QStr | ArgumentTypeIds.CInt:
                    mostRestrictedType = ArgumentTypeIds.CInt;
                    break;

                case ArgumentTypeIds.Real | ArgumentTypeIds.Str:
                case ArgumentTypeIds.Real | ArgumentTypeIds.QStr:
                    mostRestrictedType = ArgumentTypeIds.Real;
                    break;

                case ArgumentTypeIds.Time | ArgumentTypeIds.Str:
                case ArgumentTypeIds.Time | ArgumentTypeIds.QStr:
                    mostRestrictedType = ArgumentTypeIds.Time;
                    break;

                case ArgumentTypeIds.Str | ArgumentTypeIds.Pos:
                case ArgumentTypeIds.QStr | ArgumentTypeIds.Pos:
                case ArgumentTypeIds.CPos | ArgumentTypeIds.Pos:
                    mostRestrictedType = ArgumentTypeIds.Pos;
                    break;

                case ArgumentTypeIds.Str | ArgumentTypeIds.CPos:
                case ArgumentTypeIds.QStr | ArgumentTypeIds.CPos:
                    mostRestrictedType = ArgumentTypeIds.CPos;
                    break;

                case ArgumentTypeIds.Str | ArgumentTypeIds.Char:
                case ArgumentTypeIds.QStr | ArgumentTypeIds.Char:
                case ArgumentTypeIds.CPos | ArgumentTypeIds.Char:
                case ArgumentTypeIds.Char | ArgumentTypeIds.CInt:
                    mostRestrictedType = ArgumentTypeIds.Char;
                    break;

                case ArgumentTypeIds.Str | ArgumentTypeIds.QStr:
                    mostRestrictedType = ArgumentTypeIds.Str;
                    break;

                case ArgumentTypeIds.Seq:
                case ArgumentTypeIds.Str | ArgumentTypeIds.Seq:
                case ArgumentTypeIds.QStr | ArgumentTypeIds.Seq:
                    mostRestrictedType = ArgumentTypeIds.Seq;
                    break;

                case ArgumentTypeIds.Reg:
                case ArgumentTypeIds.Str | ArgumentTypeIds.Reg:
                case ArgumentTypeIds.QStr | ArgumentTypeIds.Reg:
                    mostRestrictedType = ArgumentTypeIds.Reg;
                    break;

                default:
                    // Callers must check the return value; ErrorMask is only a placeholder result
                    // for incompatible pairs.
                    mostRestrictedType = ArgumentTypeIds.ErrorMask; // No types that are incompatible will result in this type id
                    return false;
            }

            return true;
        }

        internal static bool TryCreateRestrictedArgumentType(ArgumentTypeIds restrictedType, ArgumentDefinitionBase first, ArgumentDefinitionBase second, out ArgumentDefinitionBase newArgument)
        {
            // Builds a new, unconstrained definition of the chosen type and then narrows it using
            // the limits of both inputs. Example for Int: 0.5..10.7 and 2..20 give Max(0.5, 2) =
            // 2, ceiling 2, and Min(10.7, 20) = 10.7, floor 10, so the result is 2..10. For
            // 3.2..3.8 the ceiling is 4 and the floor is 3, so the method returns false because no
            // integer fits.
            if (!TryCreateArgumentType(restrictedType, out newArgument))
            {
                return false;
            }

            switch (restrictedType)
            {
                case ArgumentTypeIds.Int:
                case ArgumentTypeIds.Time:
                case ArgumentTypeIds.FInt:
                    // Takes the overlap of the two ranges: the larger of the minimums and the
                    // smaller of the maximums.
                    newArgument.MinValue = Math.Max(first.MinValue, second.MinValue);
                    // Round up to the nearest integer.
                    newArgument.MinValue = Math.Ceiling(newArgument.MinValue);
                    newArgument.MaxValue = Math.Min(first.MaxValue, second.MaxValue);
                    // Round down to the nearest integer.
                    newArgument.MaxValue = Math.Floor(newArgument.MaxValue);

                    if (newArgument.MinValue > newArgument.MaxValue)
                    {
                        return false;
                    }
                    break;

                case ArgumentTypeIds.Real:
                    newArgument.MinValue = Math.Max(first.MinValue, second.MinValue);
                    newArgument.MaxValue = Math.Min(first.MaxValue, second.MaxValue);
                    if (newArgument.MinValue > newArgument.MaxValue)
                    {
                        return false;
                    }
                    break;

                case ArgumentTypeIds.CPos:
                case ArgumentTypeIds.Char:
                    // Keeps only characters allowed by both sides, ignoring case; an empty
                    // intersection means no single character can satisfy both, so the merge fails.
                    newArgument.AllowedCharacters = CharArgumentDefinition.GetCommonCharacters(
                        first.AllowedCharacters,
                        second.AllowedCharacters);
                    if (String.IsNullOrEmpty(newArgument.AllowedCharacters))
                    {
                        return false;
                    }
                    break;

                case ArgumentTypeIds.CInt:
                    newArgument.MinValue = Math.Max(first.MinValue, second.MinValue);
                    newArgument.MaxValue = Math.Min(first.MaxValue, second.MaxValue);
                    if (newArgument.MinValue > newArgument.MaxValue)
                    {
                        return false;
                    }
                    newArgument.AllowedCharacters = CharArgumentDefinition.GetCommonCharacters(
                        first.AllowedCharacters,
                        second.AllowedCharacters);
                    break;

                case ArgumentTypeIds.Str:
                case ArgumentTypeIds.QStr:
                    // Only the shorter maximum length is kept; the other fields keep the new
                    // object's defaults.
                    newArgument.MaxLength = Math.Min(first.MaxLength, second.MaxLength);
                    break;

                case ArgumentTypeIds.Seq:
                    var s = (SeqArgumentDefinition)newArgument;
                    // Sequence and register types merge their own value lists and decide success
                    // themselves.
                    return s.TryInherit(first, second);

                case ArgumentTypeIds.Reg:
                    var r = (RegArgumentDefinition)newArgument;
                    return r.TryInherit(first, second);

                case ArgumentTypeIds.Pos:
                    // Pos has nothing to narrow, so the fresh default definition is the result.
                    break;

                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a type tag to a fresh instance made by the parameterless constructor. The flag type
        /// is keyed here by OptionFlag, and any unlisted tag yields null and false.
        /// </summary>
        internal static bool TryCreateArgumentType(ArgumentTypeIds createObjectType, out ArgumentDefinitionBase newArgument)
        {
            switch (createObjectType)
            {
                case ArgumentTypeIds.Int:
                    newArgument = new IntArgumentDefinition();
                    break;

                case ArgumentTypeIds.Real:
                    newArgument = new RealArgumentDefinition();
                    break;

                case ArgumentTypeIds.Time:
                    newArgument = new TimeArgumentDefinition();
                    break;

                case ArgumentTypeIds.Str:
                    newArgument = new StrArgumentDefinition();
                    break;

                case ArgumentTypeIds.QStr:
                    newArgument = new QStrArgumentDefinition();
                    break;

                case ArgumentTypeIds.OptionFlag:
                    newArgument = new FlagArgumentDefinition();
                    break;

                case ArgumentTypeIds.Pos:
                    newArgument = new PosArgumentDefinition();
                    break;

                case ArgumentTypeIds.CPos:
                    newArgument = new CPosArgumentDefinition();
                    break;

                case ArgumentTypeIds.Char:
                    newArgument = new CharArgumentDefinition();
                    break;

                case ArgumentTypeIds.CInt:
                    newArgument = new CIntArgumentDefinition();
                    break;

                case ArgumentTypeIds.FInt:
                    newArgument = new FIntArgumentDefinition();
                    break;

                case ArgumentTypeIds.Seq:
                    newArgument = new SeqArgumentDefinition();
                    break;

                case ArgumentTypeIds.Reg:
                    newArgument = new RegArgumentDefinition();
                    break;

                default:
                    newArgument = null;
                    return false;
            }
            return true;
        }

        internal static bool TryInheritVariableType(ArgumentDefinitionBase from, Variable variable, ref string errorMessage)
        {
            // Checked first, so a parameter that forbids variables rejects a variable even when
            // its type would match.
            if (!from.AllowVariableValues)
            {
                errorMessage = "Variables cannot be used with this parameter";
                return false;
            }
            if (variable.ArgumentDefinition == null)
            {
                // Undefined variable, take information from the from-parameter
                variable.ArgumentDefinition = (ArgumentDefinitionBase)from.MemberwiseClone();
                return true;
            }
            ArgumentTypeIds restrictedType;
            if (!TryGetMostRestrictedArgumentType(from.TypeId, variable.ArgumentDefinition.TypeId, out restrictedType))
            {
                errorMessage = "Parameter types are incompatible";
                return false;
            }

            ArgumentDefinitionBase newDefinition;
            // The variable's stored definition is replaced only when both the type lookup and the
            // range merge succeed; on any failure it keeps its previous definition and
            // errorMessage explains the failure.
            if (!TryCreateRestrictedArgumentType(restrictedType, from, variable.ArgumentDefinition, out newDefinition))
            {
                errorMessage = "Parameters are incompatible, allowed ranges does not overlap";
                return false;
            }
            variable.ArgumentDefinition = newDefinition;
            return true;
        }

        internal virtual bool Prerun(string valueString, PrerunContext context, ref string errorMessage)
        {
            // For quoted text a variable name can appear anywhere inside the value, so every known
            // variable whose name is found as a case-insensitive substring is merged with this
            // definition before the text itself is checked. Example: with a variable named "X1",
            // the value "Run X1 now" merges this definition into X1.
            if (NeedsToBeQuoted)
            {
                // Error checking for variables, which can occur anywhere in the string...
                if (context.Variables.ContainsConflictingNames(valueString, context, ref errorMessage))
                {
                    return false;
                }
                foreach (var variable in context.Variables)
                {
                    if (valueString.IndexOf(variable.Name, StringComparison.OrdinalIgnoreCase) != -1 &&
                        !TryInheritVariableType(this, variable, ref errorMessage))
                    {
                        return false;
                    }
                }
                return IsSyntaxOk(valueString, context, ref errorMessage);
            }

            Variable foundVariable;

            // For unquoted types the whole value is either a variable name or a literal; only
            // literals go through IsSyntaxOk, and variable values are checked later when they are
            // known.
            if (!context.Variables.TryGetVariable(valueString, out foundVariable))
            {
                // Not a variable
                return IsSyntaxOk(valueString, context, ref errorMessage);
            }

            return TryInheritVariableType(this, foundVariable, ref errorMessage);
        }

        internal abstract bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        protected string GetAllowedCharacterList()
        {
            // Formats the allowed characters for error messages, for example "ab" becomes "'a',
            // 'b'"; an empty list gives an empty string.
            var sb = new StringBuilder();
            foreach (var allowedChar in AllowedCharacters)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append("'");
                sb.Append(allowedChar);
                sb.Append("'");
            }
            return sb.ToString();
        }

        public virtual string CompileValue(RunContext context, string value)
        {
            // By default the value is passed on unchanged; subclasses override this to convert
            // values at run time.
            return value;
        }
    }
}
