/*
 * Checks how ConcentrationValueViewModel turns a concentration value into display text. Limit
 * values get "> " or "< " before the number, exact values get no sign, and a missing value shows
 * N/A with or without the unit. Every model uses the default unit value.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Xunit;

namespace Solrato.Tests.ConcentrationPresentation
{
    public class ConcentrationPresentationTests
    {
        // ---- rules ----

        [Theory]
        [InlineData("greater", "> ")]
        [InlineData("less", "< ")]
        [InlineData("equal", "")]
        public void ConcentrationValueText_LimitValuesGetTheirPrefix(string kind, string prefix)
        {
            // Picks the factory method from the kind string; any other string gives an exact
            // value.
            var model = kind == "greater" ? ConcentrationValueModel.CreateGreaterThan(120f)
                : kind == "less" ? ConcentrationValueModel.CreateLessThan(120f)
                : ConcentrationValueModel.CreateEqualTo(120f);

            var text = new ConcentrationValueViewModel(model, default(ConcentrationUnitDataModelType)).CalculatedConcentration;

            // Only the start of the text is fixed, so the number format after "120" does not
            // matter.
            Assert.StartsWith(prefix + "120", text);
            // For exact values, also make sure no comparison sign appears anywhere in the text.
            if (prefix.Length == 0)
            {
                Assert.DoesNotContain("<", text);
                Assert.DoesNotContain(">", text);
            }
        }

        [Fact]
        public void ConcentrationValueText_NotAvailableShowsNA()
        {
            var viewModel = new ConcentrationValueViewModel(ConcentrationValueModel.CreateNotAvailable(), default(ConcentrationUnitDataModelType));

            Assert.Equal("N/A", viewModel.CalculatedConcentration);
            // No unit is added to N/A.
            Assert.Equal("N/A", viewModel.CalculatedConcentrationWithUnit);
        }
    }
}
