/*
 * Builds the user-facing expected-Rmax text from an expected-Rmax log parser.
 * GetExpectedRmaxMessageAndSolutions picks a message and its solution names from the parser's
 * missing-information flags. The static overload formats such a pair, and the parameterless
 * overload chains the two.
 */
using System.Collections.Generic;
using System.Text;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    public sealed class ExpectedRmaxMessageBuilder : IExpectedRmaxMessageBuilder
    {
        private readonly IExpectedRmaxCalculatorLogParser _parser;

        public ExpectedRmaxMessageBuilder(IExpectedRmaxCalculatorLogParser parser)
        {
            _parser = parser;
        }

        public string BuildExpectedRmaxMessage()
        {
            var (message, solutions) = GetExpectedRmaxMessageAndSolutions();
            return BuildExpectedRmaxMessage(message, solutions);
        }

        public static string BuildExpectedRmaxMessage(ClassifierMessage message, IReadOnlyList<string> solutions)
        {
            var stringBuilder = new StringBuilder(ClassifierMessageTexts.GetText(message));
            // Solution names are appended only for one to five entries; an empty list or more than
            // five gives the bare message text.
            if (solutions.Count < 1 || solutions.Count > 5)
            {
                return stringBuilder.ToString();
            }

            stringBuilder.Append(" (Check MW for the following solution");
            // Example: ["A", "B"] appends " (Check MW for the following solutions: A, B.)"; a
            // single "A" gives "solution: A.)".
            if (solutions.Count > 1)
            {
                stringBuilder.Append('s');
            }

            stringBuilder.Append(": ");
            stringBuilder.Append(string.Join(", ", solutions));
            stringBuilder.Append(".)");

            return stringBuilder.ToString();
        }

        public (ClassifierMessage message, IReadOnlyList<string> solutions) GetExpectedRmaxMessageAndSolutions()
        {
            // Controls or immobilized ligand are checked first, so when both flags are set only
            // the control solutions are reported.
            if (_parser.IsInformationMissingForRmaxControlOrImmobilizedLigand)
            {
                return (ClassifierMessage.ExpectedRmaxControls, _parser.RmaxControlSolutionsMissingInformation);
            }

            if (_parser.IsInformationMissingForSamples)
            {
                return (ClassifierMessage.ExpectedRmaxSamples, _parser.SampleSolutionsMissingInformation);
            }

            // Nothing missing: the controls message with an empty list, which the formatter turns
            // into the bare message text.
            return (ClassifierMessage.ExpectedRmaxControls, new string[]{});
        }
    }
}
