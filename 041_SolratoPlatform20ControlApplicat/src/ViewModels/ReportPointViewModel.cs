namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Common.Formatting;
    using Solrato.Platform20.Common.ViewModels;
    using Solrato.Platform20.DAL.Entity.Models;

    /// <summary>
    /// ReportPointViewModel exposes the report point information.
    /// </summary>
    public class ReportPointViewModel : ValidatingViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPointViewModel"/> class.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <param name="reportPoint">The report point.</param>
        public ReportPointViewModel(Curve curve, ReportPoint reportPoint)
        {
            // Neither argument is checked here. A null curve or report point fails later, on the
            // first property read.
            this.Model = reportPoint;
            this.Curve = curve;
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        private ReportPoint Model { get; set; }

        /// <summary>
        /// Gets or sets the curve.
        /// </summary>
        private Curve Curve { get; set; }

        /// <summary>
        /// Gets the name of the curve.
        /// </summary>
        public string CurveName
        {
            get
            {
                // This throws NullReferenceException if the view model was built with a null
                // curve.
                return this.Curve.CurveName;
            }
        }

        /// <summary>
        /// Gets the absolute response.
        /// </summary>
        public string AbsoluteResponse
        {
            get
            {
                // A missing value gives null rather than a formatted zero, so an absent response
                // stays distinguishable from 0.
                if (Model.AbsoluteResponse == null)
                {
                    return null;
                }

                // Responses use a fixed single decimal, while the statistics below use significant
                // digits.
                return Formatter.WithDecimals(Model.AbsoluteResponse.Value, 1);
            }
        }

        /// <summary>
        /// Gets the relative response.
        /// </summary>
        public string RelativeResponse
        {
            get
            {
                if (Model.RelativeResponse == null)
                {
                    return null;
                }

                return Formatter.WithDecimals(Model.RelativeResponse.Value, 1);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is baseline.
        /// </summary>
        /// <value><c>true</c> if this instance is baseline; otherwise, <c>false</c>.</value>
        public bool Baseline
        {
            // Baseline is passed through from the model without formatting.
            get { return Model.BaseLine; }
        }

        /// <summary>
        /// Gets the Linear Regression SD.
        /// </summary>
        /// <value>The Linear Regression SD.</value>
        public string LinearRegressionStandardDeviation
        {
            get
            {
                if (this.Model.Lrsd == null)
                {
                    return null;
                }

                // Statistics keep three significant digits, which holds precision for very small
                // and very large values alike.
                return Formatter.WithSignificantDigits(Model.Lrsd.Value, 3);
            }
        }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        public string MaxValue
        {
            get
            {
                if (this.Model.MaxValue == null)
                {
                    return null;
                }

                return Formatter.WithSignificantDigits(Model.MaxValue.Value, 3);
            }
        }

        /// <summary>
        /// Gets the mean value.
        /// </summary>
        public string MeanValue
        {
            get
            {
                if (this.Model.MeanValue == null)
                {
                    return null;
                }

                return Formatter.WithSignificantDigits(Model.MeanValue.Value, 3);
            }
        }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        public string MinValue
        {
            get
            {
                if (this.Model.MinValue == null)
                {
                    return null;
                }

                return Formatter.WithSignificantDigits(Model.MinValue.Value, 3);
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return Model.Name;
            }
        }

        /// <summary>
        /// Gets the standard deviation.
        /// </summary>
        public string StandardDeviation
        {
            get
            {
                if (this.Model.SD == null)
                {
                    return null;
                }

                return Formatter.WithSignificantDigits(Model.SD.Value, 3);
            }
        }

        /// <summary>
        /// Gets the slope.
        /// </summary>
        public string Slope
        {
            get
            {
                if (this.Model.Slope == null)
                {
                    return null;
                }

                return Formatter.WithSignificantDigits(Model.Slope.Value, 3);
            }
        }

        /// <summary>
        /// Gets the time.
        /// </summary>
        public string Time
        {
            get
            {
                // Time is not nullable, so it is always formatted to one decimal.
                return Formatter.WithDecimals(this.Model.Time, 1);
            }
        }

        /// <summary>
        /// Gets the window.
        /// </summary>
        public string Window
        {
            get
            {
                // The window is shown with no decimals.
                return Formatter.WithDecimals(this.Model.Window, 0);
            }
        }

        /// <summary>
        /// Compares ReportPoints by Time. 
        /// If they are within 0.001 of each other sorted alphabetically by curve then 
        /// alphabetically by Name.
        /// </summary> 
        internal class ReportPointViewModelComparer : IComparer<ReportPointViewModel>
        {
            /// <summary>
            /// Compares the specified first.
            /// </summary>
            /// <param name="first">The first.</param>
            /// <param name="second">The second.</param>
            public int Compare(ReportPointViewModel first, ReportPointViewModel second)
            {
                // Times closer than 0.001 count as equal. For example, 10.0004 and 10.0009 differ
                // by 0.0005, so their order falls to curve name and then point name.
                double timeDelta = first.Model.Time - second.Model.Time;

                if (Math.Abs(timeDelta) > 0.001)
                {
                    // Only the sign of the difference is returned, so a tiny gap and a large one
                    // order the same way.
                    return timeDelta < 0 ? -1 : 1;
                }
                else
                {
                    // The comparison is culture-aware and case-insensitive, so "curve A" and
                    // "Curve a" tie here and go on to the Name comparison.
                    int result = string.Compare(first.CurveName, second.CurveName, StringComparison.CurrentCultureIgnoreCase);

                    if (result == 0)
                    {
                        result = string.Compare(first.Name, second.Name, StringComparison.CurrentCultureIgnoreCase);
                    }

                    return result;
                }
            }
        }
    }
}
