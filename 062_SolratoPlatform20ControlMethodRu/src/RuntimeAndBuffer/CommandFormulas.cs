using Solrato.Platform20.Common.Expressions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    /// <summary>
    /// A list of formulas, loaded from the command line as well as the template for the object
    /// after the command has been through the parser and validation process.
    /// </summary>
    internal class CommandFormulas
    {
        /// <summary>
        /// Formulas in key order; Calculate evaluates them in this order, so a formula can only use
        /// names assigned by earlier entries.
        /// </summary>
        private readonly List<Formula> _formulaList = new List<Formula>();
        private const string FlowVariableName = "Flow";
        private const string TimeVariableName = "Time";
        private const string BufferVariableName = "Buffer";
        private const string WaterVariableName = "Water";
        private const string ReagentVariableName = "Reagent";
        private const string BufferPositionVariableName = "BufferPosition";
        private const string ParameterVariableTemplate = "PRM{0}";

        private interface IMapToken
        {
            bool Map(string name, Token t, EstimationContext context, Estimates estimates);
        }

        private class MapDouble : IMapToken
        {
            private readonly Action<double, EstimationContext, Estimates> _mapFunction;

            public bool Map(string name, Token t, EstimationContext context, Estimates estimates) 
            {
                double value;
                if (!t.TryGetNumber(out value, NumberFormatInfo.InvariantInfo))
                {
                    return false;
                }; 
                _mapFunction(value, context, estimates); 
                return true;
            }

            public MapDouble(Action<double, EstimationContext, Estimates> mapFunction)
            {
                _mapFunction = mapFunction; 
            }
        }

        private class MapText : IMapToken
        {
            private readonly Action<string, EstimationContext, Estimates> _mapFunction;

            public bool Map(string name, Token t, EstimationContext context, Estimates estimates)
            {
                string value;
                if (!t.TryGetString(out value, null))
                {
                    return false;
                }
                _mapFunction(value, context, estimates);
                return true;
            }

            public MapText(Action<string, EstimationContext, Estimates> mapFunction)
            {
                _mapFunction = mapFunction;
            }
        }

        /// <summary>
        /// Maps formula names, matched without regard to case, onto estimate or context fields; any
        /// other name stays a local variable that later formulas can read. Numeric results are
        /// truncated toward zero, so a Time of 12.9 gives a Runtime of 12.
        /// </summary>
        private static readonly Dictionary<string, IMapToken> ValueMapTable =
            new Dictionary<string, IMapToken>(StringComparer.OrdinalIgnoreCase)
        {
            { TimeVariableName, new MapDouble((d, c, e) => { e.Runtime = (int)d; }) },
            { BufferVariableName, new MapDouble((d, c, e)=> { e.Buffer = (int)d; }) },
            { WaterVariableName, new MapDouble((d, c, e)=> { e.Water = (int)d; }) },
            { ReagentVariableName, new MapDouble((d, c, e)=> { e.Reagent = (int)d; }) },
            { FlowVariableName, new MapDouble((d, c, e)=> { c.FlowRate = d; }) },
            { BufferPositionVariableName, new MapText(MapBufferPosition) },
        };

        /// <summary>
        /// Accepts exactly one letter, A to D in either case; blank text is ignored quietly, and
        /// anything else, such as "AB" or "E", is logged and leaves the position unchanged.
        /// </summary>
        private static void MapBufferPosition(string text, EstimationContext context, Estimates estimates)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                return;
            }

            char buffchar = '?';
            if (text.Length == 1)
            {
                buffchar = Char.ToUpperInvariant(text[0]);
            }

            if (buffchar >= 'A' && buffchar <= 'D')
            {
                context.BufferPosition = buffchar;
            }
            else
            {
                context.Logger.Error(FormattableString.Invariant($"Bad buffer position: '{text}'"));
            }
        }

        /// <summary>
        /// Names missing from the table are ignored; a known name whose token has the wrong kind,
        /// text for Time for example, is logged as an error and not applied.
        /// </summary>
        internal static void MapValue(string name, Token token, EstimationContext context, Estimates estimates)
        {
            IMapToken mapToken;
            if (ValueMapTable.TryGetValue(name, out mapToken))
            {
                if(!mapToken.Map(name, token, context, estimates))
                {
                    context.Logger.Error(FormattableString.Invariant($"Failed to map: {name}"));
                }
            }
        }

        public int Count { get { return _formulaList.Count; } }

        public IEnumerable<Formula> Formulas { get { return _formulaList; } }

        public CommandFormulas()
        {
        }

        public CommandFormulas(CommandFormulas source)
        {
            _formulaList.AddRange(source._formulaList);
        }

        /// <summary>
        /// Without a context a throwaway one starting at position A is made, so SetState and
        /// GetState work while the formulas are syntax-checked during parsing.
        /// </summary>
        private static void AddRuntimeAndBufferFunctions(ExpressionEvaluator ev, EstimationContext ctx = null)
        {
            if (ctx == null)
            {
                ctx = new EstimationContext(null, new InitialPrerunState('A'));
            }
            ev.Context = ctx;
            ev.Functions.AddOrOverrideFunction(new FunctionDelegate(nameof(RuntimeAndBufferExpressionEvaluatorFunctions.SetState), RuntimeAndBufferExpressionEvaluatorFunctions.SetState, 2, false));
            ev.Functions.AddOrOverrideFunction(new FunctionDelegate(nameof(RuntimeAndBufferExpressionEvaluatorFunctions.GetState), RuntimeAndBufferExpressionEvaluatorFunctions.GetState, 2, false));
        }

        /// <summary>
        /// Parses a series of formulas, and extracts the constant ones, eg "A=5.0", and returns a 
        /// list of formulas that need calculation and a list of the constants for a total list of all assignments.
        /// </summary>
        /// <param name="section"> The formulas. </param>
        /// <param name="numberOfArguments"> The number of arguments expected. </param>
        /// <param name="optionCharacters"> All flags that are considered options, eg. "EJ". </param>
        /// <exception cref="IniFileException"> If there is an error hit when parsing the command. </exception>
        public CommandFormulas(IniSection section, int numberOfArguments, string optionCharacters)
        {
            // Two evaluators: ev holds dummy values for trial evaluation, while pr has no
            // variables, so only formulas that fold to a number without outside input count as
            // constant in Formula.
            ExpressionEvaluator ev = new ExpressionEvaluator(CultureInfo.InvariantCulture);
            AddRuntimeAndBufferFunctions(ev);

            ExpressionEvaluator pr = new ExpressionEvaluator(CultureInfo.InvariantCulture);
            AddRuntimeAndBufferFunctions(pr);

            // Dummy values for the check only: flow 10, position A, every PRMn set to 1 and every
            // option set to empty text.
            ev.SetVariableValue(FlowVariableName, 10);
            ev.SetVariableValue(BufferPositionVariableName, "A");

            // define the parameters for syntax checking of the craziest form of expressions.
            for (var i = 1; i <= numberOfArguments; i++)
            {
                ev.SetVariableValue(String.Format(CultureInfo.InvariantCulture, ParameterVariableTemplate, i), 1);
            }

            // Define the options variables for the "IF (OPTION){PRMX} formulas"
            foreach (char c in optionCharacters)
            {
                ev.SetVariableValue(c.ToString(), "");
            }

            // Each formula is trial-evaluated and its result stored, so a later key may refer to
            // an earlier one; a reference to a later key or an unknown name fails here.
            var foundTime = false;
            foreach (IniKey key in section.Keys)
            {
                if (String.IsNullOrWhiteSpace(key.Name))
                {
                    throw new IniFileException(section.SectionName, "", key.Content,
                        "Invalid formula syntax, 'name=expression' is requred");
                }

                if (key.Name.Equals(TimeVariableName, StringComparison.OrdinalIgnoreCase))
                {
                    foundTime = true;
                }

                // Built against pr, not ev, so constant folding cannot pick up the dummy argument
                // values.
                Formula parsedFormula = new Formula(key.Name, key.Content, pr);

                Token result = parsedFormula.EvaluateFormula(ev);
                if (result.IsError())
                {
                    throw new IniFileException(section.SectionName, key.Name, key.Content, result.ExceptionMessage);
                }

                ev.SetVariableValue(parsedFormula.Name, result);
                _formulaList.Add(parsedFormula);
            }
            // A section without a Time key is rejected, even if every other key parsed.
            if (!foundTime)
            {
                throw new IniFileException(section.SectionName, "", String.Format(CultureInfo.InvariantCulture,
                    "Missing required \"{0}=\" key, the runtime must always be computed.", TimeVariableName));
            }
        }

        /// <summary>
        /// Text that parses as an invariant-culture float becomes a number, so "2.5" works in
        /// arithmetic; anything else stays a string.
        /// </summary>
        private static void SetVariableValuePreferNumbers(ExpressionEvaluator evaluator, string name, string value)
        {
            double number;

            if (Double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out number))
            {
                evaluator.SetVariableValue(name, number);
            }
            else
            {
                evaluator.SetVariableValue(name, value);
            }
        }
        

        /// <summary>
        /// Creates a new evaluator and prepares it for running with the arguments passed in.
        /// Note that the options are assumed to have a value of false unless they are specified 
        /// as arguments.
        /// </summary>
        /// <param name="context"> The context. </param>
        /// <param name="arguments"> The arguments. </param>
        /// <param name="options"> The options. </param>
        /// <returns> The <see cref="ExpressionEvaluator"/>. </returns>
        private static ExpressionEvaluator CreateAndPrepareEvaluator(EstimationContext context, IEnumerable<Argument> arguments, IEnumerable<Option> options)
        {
            // A fresh evaluator per call, sharing the given context, so state set by SetState
            // carries over into later calculations that use that context.
            ExpressionEvaluator evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);

            AddRuntimeAndBufferFunctions(evaluator, context);
            evaluator.SetVariableValue(FlowVariableName, context.FlowRate);
            evaluator.SetVariableValue(BufferPositionVariableName, context.BufferPosition.ToString());
            if (arguments != null)
            {
                // Set all the arguments.
                int index = 1;
                foreach (Argument a in arguments)
                {
                    // Arguments become PRM1, PRM2 and so on in order, from 1, matching the names
                    // checked while parsing.
                    SetVariableValuePreferNumbers(evaluator, String.Format(CultureInfo.InvariantCulture, ParameterVariableTemplate, index++),
                        a.GetArgumentValue(context.Variables));
                }
            }
            if (options != null)
            {
                // Set the values for all options.
                foreach (Option o in options)
                {
                    string value = o.Argument.GetArgumentValue(context.Variables);
                    // An option's variable is named by its flag character and holds its argument
                    // value; an option not passed is undefined here, not set to empty as during
                    // parsing.
                    SetVariableValuePreferNumbers(evaluator, o.FlagChar.ToString(), value);
                }
            }

            return evaluator;
        }

        /// <summary>
        /// Calculates the values of the formulas. 
        /// </summary>
        /// <param name="context"> The calculation context. </param>
        /// <param name="arguments"> The arguments to the "function"</param>
        /// <returns> The estimates for the calculated values. </returns>
        public Estimates Calculate(EstimationContext context, IEnumerable<Argument> arguments)
        {
            return Calculate(context, arguments, null);
        }
        /// <summary>
        /// Calculates the design parameters with a given context, a set of arguments
        /// corresponding to the first properties on the parameter string and a set of options
        /// corresponding to acceptable options provided by options.
        /// </summary>
        /// <param name="context"> The design parameter context. </param>
        /// <param name="arguments"> The design parameters. </param>
        /// <param name="options"> The options that can be specified. </param>
        /// <returns> The estimated runtime, buffer, water and reagent used by the command. </returns>
        public Estimates Calculate(EstimationContext context, IEnumerable<Argument> arguments, IEnumerable<Option> options)
        {
            Estimates values = new Estimates();

            ExpressionEvaluator evaluator = CreateAndPrepareEvaluator(context, arguments, options);

            // Calculate all the formulas in the design.
            foreach (Formula formula in _formulaList)
            {
                // A formula that fails at run time is logged and yields 0 instead of throwing, so
                // one bad line cannot stop the whole estimate.
                Token calculatedValue = formula.Calculate(evaluator, context.Logger);
                
                evaluator.SetVariableValue(formula.Name, calculatedValue);
                MapValue(formula.Name, calculatedValue, context, values);
            }

            return values;
        }

        public CommandFormulas Clone()
        {
            return new CommandFormulas(this);
        }
    }
}
