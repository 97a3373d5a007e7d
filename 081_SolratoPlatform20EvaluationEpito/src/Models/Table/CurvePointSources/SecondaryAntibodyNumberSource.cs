/*
 * Fills a whole-number table cell with the number of the second antibody in a curve's interaction.
 * Each ValueFor call fetches the results from the provider again and looks the interaction up by
 * the curve key.
 */
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
    public class SecondaryAntibodyNumberSource : ICurvePointSource
    {
        private readonly IEpitopeBinningResultsProvider _resultProvider;
        public bool IsNumeric => true;
        public ValueFormatType ValueFormatType => ValueFormatType.NoDecimals;

        public SecondaryAntibodyNumberSource(
            IEpitopeBinningResultsProvider resultProvider)
        {
            _resultProvider = resultProvider;
        }

        public object ValueFor(
            ICurveModel curve
        )
        {
            var results = _resultProvider.GetResults();
            var interaction = results.GetInteraction(curve.CurveKey);
            if (interaction == null)
            {
                return null;
            }

            var data = results.GetAntibodyData(interaction.Second);
            // No interaction, no antibody data or a null ShortName all give null. Otherwise
            // ShortName must parse as an invariant-culture integer: "12" gives 12, and a
            // non-numeric name makes int.Parse throw.
            return data?.ShortName != null
                ? int.Parse(data.ShortName, CultureInfo.InvariantCulture)
                : (int?) null;
        }
    }
}
