/*
 * Holds one command argument's raw text, its character position and its definition. The definition
 * decides whether variable substitution quotes values and whether the substituted text is compiled
 * further.
 */
namespace Solrato.Platform20.Control.MethodRun
{
    // This represents a command argument.  can't be used to represent switches or combined arguments;

    internal class Argument
    {
        public string Value { get; private set; }
        internal Solrato.Platform20.Control.MethodRun.ArgumentDefinitions.ArgumentDefinitionBase Definition { get { return this._definition; } }
        public int CharIndex { get; set; }        
        private readonly Solrato.Platform20.Control.MethodRun.ArgumentDefinitions.ArgumentDefinitionBase
                                                          _definition;

        // We don't store a variables ref; command methods take a variables ref when they need one.
        public Argument(string value, int characterIndex, Solrato.Platform20.Control.MethodRun.ArgumentDefinitions.ArgumentDefinitionBase definition)
        {
            this.Value = value;
            this.CharIndex = characterIndex;
            this._definition = definition;
        }
        
        /// <summary>
        /// Substitution always happens first, and only then, if the definition asks for it, is the
        /// substituted text passed to its CompileValue.
        /// </summary>
        internal virtual string Compile(RunContext context)
        {
            string result = context.Variables.SubstituteVariables(
                this.Value, this._definition.NeedsToBeQuoted);
            if (this._definition.NeedsToBeCompiled)
            {
                return this._definition.CompileValue(context, result);
            }
            return result;
        }

        internal virtual string GetArgumentValue(Variables variables)
        {
            if (variables == null)
            {
                // Without variables, the raw text is returned with no substitution.
                return this.Value;    
            }
            return variables.SubstituteVariables(
                this.Value, this._definition.NeedsToBeQuoted);
        }
    }  
}
