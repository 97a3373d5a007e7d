namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    ///     Different format types how to format numbers.
    /// </summary>
    public enum ValueFormatType
    {
        /// <summary>
        ///     Value must be a string
        /// </summary>
        Text,

        /// <summary>
        ///     Three digits, uses fixed point up to 1000.
        ///     &lt; 0.1 done as before
        ///     0.1-9.9 --&gt; 1 decmial
        ///     10.0-99.9 --&gt; 1 decimal
        ///     100.0-9999.9 -->no decimal
        /// </summary>
        ThreeDigitsFixedPointOrScientific,

        /// <summary>
        ///     Three digits, always Scientific format. 
        /// </summary>
        ThreeDigitsAlwaysScientific,

        /// <summary>
        ///     No decimals 
        /// </summary>
        NoDecimals,

        /// <summary>
        ///     One decimal 
        /// </summary>
        OneDecimal,

        /// <summary>
        ///     Two decimals 
        /// </summary>
        TwoDecimals,

        /// <summary>
        ///     No rounding 
        /// </summary>
        NoRounding,

        /// <summary>
        ///     FourDigits, uses fixed point up to 10,000.
        ///     &lt; 0.1 done as before
        ///     0.1-9.9 --&gt; 1 decmial
        ///     10.0-99.9 --&gt; 1 decimal
        ///     100.0-9999.9 -->no decimal
        /// </summary>
        FourDigitsFixedPointOrScientific,

        /// <summary>
        ///     Three digits, uses fixed point up to 1000 and exponential form after. Also has ± and ~ formatting.
        ///     &lt; 0.1 done as before
        ///     0.1-9.99 --&gt; 2 decmials
        ///     10.0-99.9 --&gt; 1 decimal
        ///     100.0-9999.9 -->no decimal
        /// </summary>
        ThreeDigitsFixedPointOrScientificWithSymbol,

        /// <summary>
        ///     Two digits, uses fixed point with maximum two after BUT if first digit is zero always uses fixed point format. Will return "~" if given "or" returns NaN
        ///     &lt; 1.0 &amp;&amp; &gt; 0 --&gt; 2 decimals
        ///     &lt; 0.0 &amp;&amp; &gt; -1.0 --&gt; 2 decimals
        ///     10.0-99 --&gt; 1 decimal
        /// </summary>
        TwoDigitsMaxTwoDecimalsAlwaysFixedPoint
    }
}
