using System;
using Solrato.BelbeZo;
using Solrato.BelbeZo.Expressions;

using Solrato.BelbeZo.Statistics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Solrato.SignalProcessing.SignalCorrection.SolventCorrection
{
    /// <summary>
    /// Location of a point, relative to the endpoints of the concentration range,
    /// </summary>
    /// <remarks></remarks>
    public enum PointPosition
    {
        /// <summary>
        /// The point has concentration which is lower then the lowest or greater then the highest solvent concentration in the report point data.
        /// </summary>
        /// <remarks></remarks>
        Outside = 0,

        /// <summary>
        /// The point has concentration equal either to the lowest or to the highest solvent concentration in the report point data
        /// while the other endpoint is not present.
        /// </summary>
        /// <remarks></remarks>
        Endpoint = 1,

        /// <summary>
        /// The point has concentration between the lowest and the highest solvent concentration in the report point data or equal to both.
        /// </summary>
        /// <remarks></remarks>
        Inside = 2
    }


    /// <summary>
    /// Actions which could be taken by the diagnose method or checked by the identification methods
    /// </summary>
    /// <remarks></remarks>
    public enum PointLabel
    {
        /// <summary>
        /// The point has not been analysed, or has been analysed but did not appear to be outlier or influential enough to be labeled.
        /// </summary>
        /// <remarks></remarks>
        NotLabeled = 0,

        /// <summary>
        /// Point which generates large residual studentized residual identified as an rejected outlier
        /// </summary>
        /// <remarks></remarks>
        LargeResidual = 1,

        /// <summary>
        /// Point which generates high leverage and could be either rejected outlier or good leverage
        /// </summary>
        /// <remarks></remarks>
        Leverage = 2,

        /// <summary>
        /// This is set by the raw-reading drift screen before any curve fit.
        /// </summary>
        ReportPointDataOutlier = 3
    }

    /// <summary>
    /// Selection which points should be checked by the rejection method
    /// </summary>
    /// <remarks></remarks>
    public enum RegionOfExclusion
    {
        /// <summary>
        /// No points should be checked
        /// </summary>
        /// <remarks></remarks>
        Nowhere = 0,

        /// <summary>
        /// Only points outside the limits should be checked
        /// </summary>
        /// <remarks></remarks>
        OnlyOutsideNotEdges = 1,

        /// <summary>
        /// Points outside the limits as well as the ones lying on the limits should be checked
        /// </summary>
        /// <remarks></remarks>
        OutsideAndEdges = 2,

        /// <summary>
        /// All points should be checked for an outlier
        /// </summary>
        /// <remarks></remarks>
        Everywhere = 3
    }

    /// <summary>
    /// Level of the Students t distribution applied for rejection of a point
    /// </summary>
    /// <remarks></remarks>
    public enum SignificanceLevel
    {
        /// <summary>
        /// Extremal values of the studentized residuals are not allowed relatively to Students t distribution.  This allows each bad points to 
        /// influence the regression line somewhat so it also somewhat shifts towards the bad point.                   
        /// Residuals of very _good leverage points should belong to the t distribution by mistake and so arefiltered.
        /// </summary>
        /// <remarks></remarks>
        Strict = 0,

        /// <summary>
        /// t max is Grubbs Extreme Studentized Deviate (generalized extreme Studentized deviate many-outlier procedure).
        /// This rejection rule gives the best theoretical power of rejection of one change point, a bad or or a good leverage, in the presence of 10% of random residuals up to 30% out of the specification limits.
        /// </summary>
        /// <remarks></remarks>
        Moderate = 1,

        /// <summary>
        /// For very low noise levels inherent to the data set and the specification limits not extending 30% out of the concentration endpoints
        /// this level is optimal for 1 to 2 outliers with bad leverage or with the good leverages located as worst as possible. 
        /// Relaxed (Critical value =5%) 
        /// </summary>
        /// <remarks></remarks>
        Relaxed = 2
    }

    /// <summary>
    /// Defines rules for identification and testing for outlying solvent volume response points which result in large residual or high leverage. 
    /// </summary>
    /// <remarks></remarks>
    public class SolventCurveValidation
    {
        /// <summary>
        /// This is static, so setting it affects every instance.
        /// </summary>
        private static double _suspiciouslyLargeChi2; //this being the method of masking any bad leverages, the only reason to unmask any points.
        private double[] _xValues;
        private double[] _yValues;
        private PointPosition[] _pointPositions;
        private bool _initialized;


        private double[][] _baselineReportPointData;

        private double[][] _SCreportPointData;

        private double[][] _referenceBaselineReportPointData;

        private double[][] _referenceSCreportPointData;


        private string[] _pointDiagnoses;
        private bool[] _markedAsOutlier;
        private bool[] _initiallyMarkedAsOutlier; //stored separately for manual access. copies of this are made and updated in some of the methods
        const int _NUMBER_OF_PARAMETERS = 3;
        const string _UNMASKED_NOTE = "Large residual (unmasked)";
        const string _LARGE_RESIDUAL_NOTE = "Large residual";
        const string _LEVERAGE_NOTE = "Leverage";
        const string _INFLUENTIAL_NOTE = "Influential";

        const int SD_FACTOR = 20;
        const double MIN_RU_DIFF = 1.0;

        const double TOLERANCE = 0.0000000001;	// tolerance for double evaluation

        /// <summary>
        /// Values which define the high statistical leverage of a point. The value could be up defined but not smaller the computed value (6/(numberOfPoints);
        /// </summary>
        /// <remarks></remarks>
        private static double _highLeverageLevel = 0.85;

        /// <summary>
        /// Status of the SolventCurveValidation after initialization.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsInitialized
        {
            get
            {
                return _initialized;
            }
        }

        /// <summary>
        /// Accessor to points diagnoses.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public string[] GetDiagnoses
        {
            get
            {
                return _pointDiagnoses;
            }
        }

        /// <summary>
        /// Sets and gets chi2 criterion of suspiciously large deviations fro the best fit regression line due to possibly possitiongv leverage points trapped inside cleaned data.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public static double SuspiciouslyLargeChi2
        {
            get
            {
                return _suspiciouslyLargeChi2;
            }
            set
            {
                _suspiciouslyLargeChi2 = value;
            }
        }

        /// <summary>
        /// Sets or gets level of leverage which defines a point as an high leverage point.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public static double HighLeverageLevel
        {
            get
            {
                return _highLeverageLevel;
            }
            set
            {
                _highLeverageLevel = value;
            }
        }

        /// <summary>
        /// Constructs an unitiliazed SolventCurveValidation.
        /// </summary>
        /// <remarks></remarks>
        public SolventCurveValidation()
        {
            _initialized = false;
        }

        /// <summary>
        /// Initilalizes the validation process based on the points of the curve to validate.
        /// </summary>
        /// <param name="SCPoints"></param>
        /// <param name="minReportPointValue"></param>
        /// <param name="maxReportPointValue"></param>
        /// <remarks></remarks>
        public void InitializeValidation(SolventCorrectionPoint[] SCPoints, float minReportPointValue,float maxReportPointValue)
        {
            // X is taken as float to match the overload below.
            float[] xValues = new float[SCPoints.Length];
            double[] yValues = new double[SCPoints.Length];
            bool[] markedAsOutliers = new bool[SCPoints.Length];
            double[][] baselineReportPointData = new double[SCPoints.Length][];
            double[][] reportPointData = new double[SCPoints.Length][];
            double[][] referenceBaselineReportPointData = new double[SCPoints.Length][];
            double[][] referenceReportPointData = new double[SCPoints.Length][];
            for (int i = 0; i < SCPoints.Length; i++)
            {
                xValues[i]=SCPoints[i].X;
                yValues[i]=SCPoints[i].Y;
                markedAsOutliers[i]=SCPoints[i].MarkedAsOutlier;
                baselineReportPointData[i] = SCPoints[i].BaselineReportPointData;
                reportPointData[i] = SCPoints[i].SCReportPointData;
                referenceBaselineReportPointData[i] = SCPoints[i].ReferenceBaselineReportPointData;
                referenceReportPointData[i] = SCPoints[i].ReferenceSCReportPointData;
            }
            InitializeValidation(xValues, yValues, minReportPointValue, maxReportPointValue, markedAsOutliers, baselineReportPointData, reportPointData, referenceBaselineReportPointData, referenceReportPointData);
        }

        /// <summary>
        /// Initilalizes the validation process based on the points of the curve to validate.
        /// </summary>
        /// <param name="xValues"></param>
        /// <param name="yValues"></param>
        /// <param name="minReportPointValue"></param>
        /// <param name="maxReportPointValue"></param>
        /// <remarks></remarks>
        public void InitializeValidation(float[] xValues, double[] yValues, float minReportPointValue, float maxReportPointValue,
            bool[] markedAsOutliers = null, double[][] baselineReportPointData = null, double[][] reportPointData = null, double[][] referenceBaselineReportPointData = null, double[][] referenceReportPointData = null)
        {
            int numberOfPoints = xValues.Length;
            if (yValues.Length != xValues.Length)
            {
                throw (new ArgumentOutOfRangeException("xValues", "xValues does not have the same length as yValues"));
            }
            _markedAsOutlier = new bool[numberOfPoints];
            _initiallyMarkedAsOutlier = new bool[numberOfPoints];
            if (markedAsOutliers == null)
            {
                System.Array.Clear(_markedAsOutlier, 0, _markedAsOutlier.Length);
                System.Array.Clear(_initiallyMarkedAsOutlier, 0, _markedAsOutlier.Length);
            }
            else
            {
                // Copies keep the caller's array apart from the marks changed during
                // identification.
                _markedAsOutlier = (bool[])markedAsOutliers.Clone();
                _initiallyMarkedAsOutlier = (bool[])markedAsOutliers.Clone();
                if (markedAsOutliers.Length != xValues.Length)
                {
                    throw (new ArgumentOutOfRangeException("markedAsOutliers", "markedAsOutliers does not have the same length as yValues and xValues"));
                }
            }


            // At least four points are required (three polynomial parameters plus one degree of
            // freedom); with fewer the instance stays uninitialized and IdentifyOutliers returns
            // the marks unchanged.
            if (numberOfPoints - _NUMBER_OF_PARAMETERS - 1 >= 0)
            {
                _pointDiagnoses = new string[numberOfPoints];

                _xValues = new double[numberOfPoints];
                _yValues = new double[numberOfPoints];
                for (int i = 0; i < numberOfPoints; i++)
                {
                    _xValues[i] = xValues[i];
                    // The float x values are widened to double for the fit.
                    _yValues[i] = yValues[i]; //make sortable copies
                }
                _baselineReportPointData = baselineReportPointData;
                _SCreportPointData = reportPointData;
                _referenceBaselineReportPointData = referenceBaselineReportPointData;
                _referenceSCreportPointData = referenceReportPointData;
                InitializePointPositions(minReportPointValue, maxReportPointValue);
                _initialized = true;
            }
            else
            {
                _initialized = false;
            }
        }

        /// <summary>
        /// Identifies and rejects outlying solvent volume response points. 
        /// </summary>
        /// <param name="goodEnoughChi2">Indicates whether chi2 fit is good enough for replicated data</param>
        /// <param name="significance"></param>
        /// <param name="exclusionRegion">Indicates which points are permitted for exclusion</param>
        /// <param name="identifyInfluentialPoints">Indicates whether identify influential  points</param>
        /// <param name="identifyGoodLeveragePoints">Indicates whether identify good leverage points</param>
        /// <param name="curveChi2">Chi2 value for the whole curve if known.</param>
        /// <returns></returns>
        public bool[] IdentifyAndExcludeOutliers(double goodEnoughChi2, SignificanceLevel significance, RegionOfExclusion exclusionRegion, bool identifyGoodLeveragePoints, bool identifyInfluentialPoints, Double curveChi2 = -1d)
        {
            IdentifyOutliers(goodEnoughChi2, significance, identifyGoodLeveragePoints, identifyInfluentialPoints, curveChi2);
            return ExcludeOutliers(exclusionRegion);
        }

        /// <summary>
        /// Identifies Solvent volume response points which are outliers.
        /// </summary>
        /// <param name="goodEnoughChi2">The maximum chi2 value for the fit which is considered acceptable</param>
        /// <param name="significance">The statistical pass bad classification leverage points</param>
        /// <param name="identifyGoodLeveragePoints">Whether to use good leverage points classification to allow outlying leverage points with non-outlying residuals remain in data</param>
        /// <param name="identifyInfluentialPoints">Whether influential points should be named as outliers</param>
        /// <param name="curveChi2">Chi2 value for the whole curve if known. Provide this to speed up the calculation.</param>
        /// <returns></returns>
        public bool[] IdentifyOutliers(double goodEnoughChi2, SignificanceLevel significance, bool identifyGoodLeveragePoints, bool identifyInfluentialPoints, Double curveChi2 = -1d)
        {
            try
            {
                double[] leverages = null;
                double[] DFFITSs = null; //many diagnostic tools are calculated for all data first
                double[] studentizedResiduals = null; //the studentized residuals are calculated for the clean data in case there are note outliers yet
                SecondDegreePolynomial cleanExpression;
                double[] cleanXs = null;
                double[] cleanYs = null;
                int[] pointIndices = null;
                if (_initialized)
                {
                    int numberOfPoints = _xValues.Length;
                    // Diagnoses are cleared here and then overwritten by SaveInitialDiagnoses, so
                    // later notes are always appended to fresh text.
                    Array.Clear(_pointDiagnoses, 0, _pointDiagnoses.Length); //identification methods produce new diagnostics
                    cleanExpression = new SecondDegreePolynomial();
                    var outlierLabels = new PointLabel[numberOfPoints];
                    bool cleanData = true;
                    int numberOfOutliers = ClassifyReportPointsData(ref outlierLabels);//outlier and slope classification depend on classification already done.
                    cleanData = numberOfOutliers == 0;
                    if (!cleanData) //if there are strange slope outliers, we have to exclude them from the regression first
                    {
                        cleanData = GetCleanData(ref cleanXs, ref cleanYs, ref pointIndices, ref cleanExpression, outlierLabels, numberOfOutliers);
                    }
                    else
                    {
                        try
                        {
                            cleanExpression.Fit(_xValues, _yValues);
                        }
                        catch (BelbeZoException bex)
                        {
                            // If the full-data fit fails, the marks are returned as they stand,
                            // including any report-point-data outliers set above.
                            return _markedAsOutlier;
                        }
                    }
                    // At most this many points may be labeled so that at least three clean points
                    // remain for the quadratic fit. For example, 8 points give Min(5, Floor(3.5))
                    // = 3 and 4 points give Min(1, 1) = 1.
                    int maxNumberOfOutliers = Math.Min(numberOfPoints-_NUMBER_OF_PARAMETERS, (int)Math.Floor(0.5 * (numberOfPoints-1))); //the minimum number of clean points is 3 which is necessary for mathematical operations.

                    //if the data fit good enough, we stop. 
                    if (curveChi2 < 0d)
                    {
                        curveChi2 = cleanExpression.Chi2;
                    }
                    // When the fit is already good enough, only the marks from input and from the
                    // raw-reading screen are returned; the leverage and residual tests are
                    // skipped.
                    if (curveChi2 <= goodEnoughChi2)
                    {
                        return _markedAsOutlier; //already identified outliers will be returned
                    }

                    // Leverages, residuals and DFFITS use all points, while the residual scale is
                    // the chi2 of the clean fit.
                    leverages = InitialLeverageAndResidualCalculations(cleanExpression, ref studentizedResiduals, ref DFFITSs);

                    // The step order matters: leverage labeling first, then the high-chi2
                    // unmasking, then the good-leverage reprieve, and finally the marking. Each
                    // step reads the labels left by the one before.
                    int numberOfHighLeveragePoints =  LabelHighOutliers(numberOfPoints, ref cleanExpression, leverages, DFFITSs, studentizedResiduals, outlierLabels, ref numberOfOutliers, maxNumberOfOutliers, ref cleanData, ref cleanXs, ref cleanYs, ref pointIndices, significance);

                    numberOfOutliers = HighChi2Outliers(ref cleanExpression, outlierLabels, numberOfOutliers, maxNumberOfOutliers, ref cleanData, ref cleanXs, ref cleanYs, ref pointIndices, significance);

                    int[] goodLeverageIndices=AllowGoodLeveragePoints(ref cleanExpression, outlierLabels, numberOfOutliers, maxNumberOfOutliers, cleanData, cleanXs, cleanYs, pointIndices, significance, numberOfHighLeveragePoints);
                
                    RemoveInfluentialAndGoodLeverageOutliers(numberOfPoints, DFFITSs, outlierLabels, identifyInfluentialPoints, goodLeverageIndices, identifyGoodLeveragePoints);
                }
            }
            catch (Exception ex)
            {
                // Any unexpected failure clears every mark, including marks that were passed in,
                // so the caller gets no exclusions rather than a partial result.
                for (int i = 0; i < _markedAsOutlier.Length; i++)
                {
                    _markedAsOutlier[i] = false;
                }
            }
            return _markedAsOutlier;
        }

        /// <summary>
        /// Deals with the 1st step of the method of iterative identification, in which unmasking of points to be identified as outliers due to go statistical behaviour of a bad leverage pointsis one of the goals.
        /// </summary>
        /// <param name="numberOfPoints"></param>
        /// <param name="cleanExpression"></param>
        /// <param name="leverages"></param>
        /// <param name="DFFITS"></param>
        /// <param name="studentizedResiduals"></param>
        /// <param name="outlierLabels"></param>
        /// <param name="numberOfOutliers"></param>
        /// <param name="maxNumberOfOutliers"></param>
        /// <param name="cleanData"></param>
        /// <param name="cleanXs"></param>
        /// <param name="cleanYs"></param>
        /// <param name="pointIndices"></param>
        /// <param name="significance"></param>
        /// <returns> Number of high leverages </returns>
        /// <remarks></remarks>
        private int LabelHighOutliers(int numberOfPoints, ref SecondDegreePolynomial cleanExpression, double[] leverages, double[] DFFITS, double[] studentizedResiduals, PointLabel[] outlierLabels, ref int numberOfOutliers,
            int maxNumberOfOutliers, ref bool cleanData, ref double[] cleanXs, ref double[] cleanYs, ref int[] pointIndices, SignificanceLevel significance)
        {
            // High-leverage points and points with high DFFITS share the Leverage label and are
            // counted together as high-leverage points.
            int numberOfHighLeveragePoints = LabelHighLeveragePoints(leverages, outlierLabels);

            //high influental labeling is done here by two methods.            
            numberOfHighLeveragePoints += LabelDFFITSPoints(DFFITS, outlierLabels, significance);

            numberOfOutliers += numberOfHighLeveragePoints;
            // Once the outlier limit is exceeded, no residual test is done; the labels set so far
            // still mark points later.
            if (numberOfOutliers <= maxNumberOfOutliers)
            {
                cleanData = numberOfHighLeveragePoints == 0;
                if (!cleanData) //we recalculate the regression expression and diagnostics because this deals with the mask.
                    //if there are nor high leverages we can skip the recalculation step. In the masked section we continue with the remaining non-outliers.
                {
                    cleanData = GetCleanData(ref cleanXs, ref cleanYs, ref pointIndices, ref cleanExpression, outlierLabels, numberOfOutliers); //new lean regression
                    leverages = SolventCorrectionMath.Leverages(cleanXs, _NUMBER_OF_PARAMETERS); //still used in case there are high internal strange leverages
                    studentizedResiduals = SolventCorrectionMath.StudentizedResiduals(cleanXs, cleanYs, leverages, cleanExpression, cleanExpression.Chi2);
                }
                else
                {
                    // Without a refit the residuals refer to all points, so the index map is the
                    // identity.
                    pointIndices = new int[numberOfPoints];
                    for (int i = 0; i < numberOfPoints; i++)
                    {
                        pointIndices[i] = i;
                    }
                }
                // Residuals here are judged against the refit that excludes labeled points, so a
                // bad leverage can no longer mask a large residual.
                int numberOfOutliersWithLargeResiduals=LabelLargeResidualPoints(studentizedResiduals, pointIndices, false, significance, outlierLabels);
                numberOfOutliers += numberOfOutliersWithLargeResiduals;
                cleanData = numberOfOutliersWithLargeResiduals == 0;
            }
            return numberOfHighLeveragePoints;
        }

        /// <summary>
        /// Separates residuals in studentized residuals.
        /// </summary>
        /// <param name="outlierLabels"></param>
        /// <remarks></remarks>
        private int LabelLargeResidualPoints(double[] studentizedResiduals, int[] pointIndices, bool inMaskingMode,
            SignificanceLevel significance, PointLabel[] outlierLabels)
        {
            int numberOfPoints = pointIndices.Length;
            int numberWithLargeResiduals = 0;
            var diagNote = _LARGE_RESIDUAL_NOTE;
            if (inMaskingMode)
            {
                diagNote = _UNMASKED_NOTE;
            }
            double tQuantile = SolventCorrectionMath.AdjustedStudentTQuantile(significance, numberOfPoints);
            for (int i = 0; i < numberOfPoints; i++)
            {
                // A point keeps the first label it gets; points that are already labeled are
                // skipped.
                if (Math.Abs(studentizedResiduals[i]) > tQuantile && outlierLabels[pointIndices[i]] == PointLabel.NotLabeled)
                {
                    outlierLabels[pointIndices[i]] = PointLabel.LargeResidual;
                    _pointDiagnoses[pointIndices[i]] += "\r\n" + diagNote;
                    numberWithLargeResiduals += 1;
                }

            }
            return numberWithLargeResiduals;
        }

        /// <summary>
        /// Further diagnostccs of bad and good leverage applicable when there still high leverages.
        /// </summary>
        /// <param name="outlierLabels"></param>
        /// <param name="numberOfHighLeveragePoints"></param>
        /// <param name="cleanXs"></param>
        /// <param name="cleanExpression"></param>
        /// <param name="significance"></param>
        /// <returns> Classification of "per se" good leverage point indices </returns>
        /// <remarks></remarks>
        private int[] ClassifyLeveragePoints(PointLabel[] outlierLabels, int numberOfHighLeveragePoints,
            double[] cleanXs, SecondDegreePolynomial cleanExpression, SignificanceLevel significance)
        {
            //here bad leverage are predicted, labeled as large residual leverage or not labeled 

            double[] highLeverageXs = new double[numberOfHighLeveragePoints];
            double[] highLeverageYs = new double[numberOfHighLeveragePoints];
            int[] highLeverageIndices = new int[numberOfHighLeveragePoints];
            int k = 0;

            //the high leverages are put inside the data to be classified
            for (int i = 0; i < _xValues.Length; i++)
            {
                if (outlierLabels[i] == PointLabel.Leverage)
                {
                    highLeverageIndices[k] = i;
                    highLeverageXs[k] = _xValues[i];
                    highLeverageYs[k] = _yValues[i];
                    k += 1;
                }
            }
            double[] studPredRs = SolventCorrectionMath.PredictionResiduals(cleanXs, cleanExpression, highLeverageXs, highLeverageYs);
            double predRQuantile = SolventCorrectionMath.StudentTQuantile(significance, cleanXs.Length - _NUMBER_OF_PARAMETERS);
            int[] goodLeverageIndices = new int[numberOfHighLeveragePoints];
            int kGood = 0; // To diffferenciate between clean indieces j  and the high leverage indces k, which is the same variable in the above cycle.
            bool isGood = false;
            for (int i = 0; i < numberOfHighLeveragePoints; i++)
            {
                // The prediction residual comes from the clean fit, which excludes this point, and
                // is judged against t with (clean points − 3) degrees of freedom. A point that is
                // well predicted is a good leverage.
                isGood = Math.Abs(studPredRs[i]) < predRQuantile;
                if (isGood) //non rejected outliers are unlabeled and postponed for further identification and classification analysis.
                {
                    kGood += 1;
                    goodLeverageIndices[kGood - 1] = highLeverageIndices[i];
                    // Removing the label keeps a good leverage in the curve unless
                    // RemoveInfluentialAndGoodLeverageOutliers marks it again.
                    outlierLabels[highLeverageIndices[i]] = PointLabel.NotLabeled;
                    // The diagnosis text is rewritten in place, so _LEVERAGE_NOTE must stay a
                    // substring that does not occur elsewhere in the diagnosis.
                    _pointDiagnoses[highLeverageIndices[i]] = Strings.Replace(_pointDiagnoses[highLeverageIndices[i]], _LEVERAGE_NOTE, "Good leverage");
                }
                else
                {
                    _pointDiagnoses[highLeverageIndices[i]] = Strings.Replace(_pointDiagnoses[highLeverageIndices[i]], _LEVERAGE_NOTE, "Bad leverage");
                }
            }

            // This trims the array to the good leverages actually found; the result may be empty.
            goodLeverageIndices = (int[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(goodLeverageIndices, new int[ kGood]);
            return goodLeverageIndices;
        }

        /// <summary>
        /// Diagnoses influential (but not as extreme as leverage points) points
        /// </summary>
        /// <remarks></remarks>
        private int[] DiagnoseInfluentialPoints(double[] DFFITSs)
        {
            int numberOfPoints = _xValues.Length;
            int k = 0;
            int[] highInfluentials;
            // This follows the 2·sqrt(p/(n−p)) rule with p = 3. For example, 8 points give
            // 2·sqrt(3/5) ≈ 1.55. Only values above the limit count; the sign is not removed.
            double largeDFFITS = 2 * Math.Sqrt((double)_NUMBER_OF_PARAMETERS / (numberOfPoints - _NUMBER_OF_PARAMETERS));
            highInfluentials= new int[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
            {
                if (DFFITSs[i] > largeDFFITS)
                {
                    k += 1;
                    highInfluentials[k - 1] = i;
                    _pointDiagnoses[i] += "\r\n" + _INFLUENTIAL_NOTE;
                }
            }
            // This trims the array to the number of influential points found.
            highInfluentials = (int[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(highInfluentials, new int[k]);
            return highInfluentials;
        }


        /// <summary>
        /// Classifies high leverage points as good or bad leverages.
        /// If no high leverage point is found, or there are too many outliers, nothing is classified.
        /// </summary>
        /// <param name="cleanExpression"></param>
        /// <remarks></remarks>
        private int[] AllowGoodLeveragePoints(ref SecondDegreePolynomial cleanExpression, PointLabel[] outlierLabels, 
            int numberOfOutliers, int maxNumberOfOutliers, bool cleanData, double[] cleanXs, double[] cleanYs, int[] pointIndices, 
            SignificanceLevel significance,int numberOfHighLeveragePoints)
        {
            int[] goodLeverages = null;
            //labels and classifies high leverage points
            if (numberOfHighLeveragePoints > 0 && numberOfOutliers <= maxNumberOfOutliers) //in the case of many observations around the required max. no additional cleaning rules can be applied
            {
                if (!cleanData)
                {
                    cleanData = GetCleanData(ref cleanXs, ref cleanYs, ref pointIndices, ref cleanExpression, outlierLabels, numberOfOutliers); //new clean regression
                }
                goodLeverages = ClassifyLeveragePoints(outlierLabels, numberOfHighLeveragePoints, cleanXs, cleanExpression, significance);
            }
            return goodLeverages;
        }

        /// <summary>
        /// If extremely high poorly predicted "leverage" residual is present also in the unmasked data, this identifies all strange (including outlying leverage) points.
        /// This uses the _suspiciouslyLargeChi2 constant
        /// </summary>
        /// <param name="cleanExpression"></param>
        /// <param name="outlierLabels"></param>
        /// <param name="numberOfOutliers"></param>
        /// <param name="maxNumberOfOutliers"></param>
        /// <param name="cleanData"></param>
        /// <param name="cleanXs"></param>
        /// <param name="cleanYs"></param>
        /// <param name="pointIndices"></param>
        /// <param name="significance"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private int HighChi2Outliers(ref SecondDegreePolynomial cleanExpression, PointLabel[] outlierLabels, int numberOfOutliers, 
            int maxNumberOfOutliers, ref bool cleanData, ref double[] cleanXs, ref double[] cleanYs, ref int[] pointIndices, SignificanceLevel significance)
        {
            // The unmasking step needs room for at least one more outlier (a strict <), and it
            // runs only after the last step flagged something.
            if (!cleanData && numberOfOutliers < maxNumberOfOutliers)
            {
                cleanData = GetCleanData(ref cleanXs, ref cleanYs, ref pointIndices, ref cleanExpression, outlierLabels, numberOfOutliers);
                // A second residual pass is made only when the clean fit is still worse than the
                // shared static limit SuspiciouslyLargeChi2.
                if (cleanExpression.Chi2 > _suspiciouslyLargeChi2)
                {
                    double[] leverages = SolventCorrectionMath.Leverages(cleanXs, _NUMBER_OF_PARAMETERS);
                    double[] studentizedResiduals = SolventCorrectionMath.StudentizedResiduals(cleanXs, cleanYs, leverages, cleanExpression, cleanExpression.Chi2);
                    int numberOfHighLargeResiduals=LabelLargeResidualPoints(studentizedResiduals, pointIndices, true, significance, outlierLabels);
                    numberOfOutliers += numberOfHighLargeResiduals;
                    // New labels are recorded but not refit here; a refit happens only when a
                    // later step asks for it.
                    cleanData = numberOfHighLargeResiduals == 0;
                }
            }
            return numberOfOutliers;
        }

        /// <summary>
        /// Removes unpermitted influential and good leverage outliers stage.
        /// </summary>
        /// <remarks></remarks>
        private void RemoveInfluentialAndGoodLeverageOutliers(int numberOfPoints, double[] DFFITSs, PointLabel[] outlierLabels, bool identifyInfluentialPoints, int[] goodLeverageIndices, bool identifyGoodLeveragePoints)
        {
            int[] highInfluentials = DiagnoseInfluentialPoints(DFFITSs); //this is the very last methods       
            for (int i = 0; i < numberOfPoints; i++)
            {
                // Every label marks the point, including report-point-data outliers and large
                // residuals.
                if (outlierLabels[i] != PointLabel.NotLabeled)
                {
                    _markedAsOutlier[i] = true;
                }
            }
            if (identifyInfluentialPoints)
            {
                for (int i = 0; i < highInfluentials.Length; i++)
                {
                    // Influential points are marked only when they lie outside the report range
                    // and the curve has more than four points; Endpoint and Inside points are
                    // never marked here.
                    if (_pointPositions[highInfluentials[i]] == PointPosition.Outside && _pointPositions.Length > 4) //modification 6019
                    {
                        _markedAsOutlier[highInfluentials[i]] = true;
                    }
                }
            }
            if (goodLeverageIndices != null)
            {
                if (identifyGoodLeveragePoints)
                {
                    for (int i = 0; i < goodLeverageIndices.Length; i++)
                    {
                        // The same position and point-count rule as for influential points applies
                        // to good leverages.
                        if (_pointPositions[goodLeverageIndices[i]] == PointPosition.Outside && _pointPositions.Length > 4)       //modification 6019 
                        {
                            _markedAsOutlier[goodLeverageIndices[i]] = true;
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Calculates DFFIT and studentized residuals for the clean data not to recalculate it all over.
        /// </summary>
        /// <remarks></remarks>
        private double[] InitialLeverageAndResidualCalculations(SecondDegreePolynomial cleanExpression, ref double[] studentizedResiduals, ref double[] DFFITSs)
        {
            var leverages = SolventCorrectionMath.Leverages(_xValues, _NUMBER_OF_PARAMETERS);
            studentizedResiduals = SolventCorrectionMath.StudentizedResiduals(_xValues,_yValues, leverages, cleanExpression, cleanExpression.Chi2);
            DFFITSs = SolventCorrectionMath.DFFITS(leverages, studentizedResiduals);
            // This must run before any labeling, because the label methods append notes to these
            // strings with "\r\n".
            SaveInitialDiagnoses(leverages, studentizedResiduals, DFFITSs); //we store the diagnoses here not to lose it while recalculating the cleaned data.

            return leverages;
        }

        /// <summary>
        /// Classifyes the datapoints, for which slope will be calculated or are pruned due to report point data outlying or slope outlying presence
        /// </summary>
        /// <param name="outlierLabels"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private int ClassifyReportPointsData(ref PointLabel[] outlierLabels)
        {
            return ClassifyEachReportPointsData(_baselineReportPointData, ref outlierLabels) +
                ClassifyEachReportPointsData(_SCreportPointData, ref outlierLabels) +
                ClassifyEachReportPointsData(_referenceBaselineReportPointData, ref outlierLabels) +
                ClassifyEachReportPointsData(_referenceSCreportPointData, ref outlierLabels);
        }


        /// <summary>
        /// Finds report point outliers for specified report point data type - reference solvent or buffer or buffer or solvent
        /// </summary>
        /// <param name="data"></param>
        /// <param name="outlierLabels"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private Int32 ClassifyEachReportPointsData(Double[][] data, ref PointLabel[] outlierLabels)
        {
            if (data == null)
            {
                return 0;
            }

            double[] averageData = null;
            var slopes = CalculateReportPointFeatures(data, ref averageData);


            return FindAndClassifySlopeOutliers(slopes, averageData, ref outlierLabels);
        }
        /// <summary>
        /// Finds report point outliers
        /// </summary>
        /// <param name="data"></param>
        /// <param name="averageNormData"></param>
        /// <param name="outlierLabels"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private int FindAndClassifySlopeOutliers(double[] data, double[] averageNormData, ref PointLabel[] outlierLabels)
        {
            try
            {
                double dataMedian = data.Median();
                var averageData = data.Average();
                double[] norm = new double[data.Length];
                for (int i = 0; i < norm.Length; i++)
                {
                    norm[i] = data[i] - dataMedian;
                }
                double[] sortNorm = new double[data.Length];
                Array.Copy(norm, sortNorm, norm.Length);
                Array.Sort(sortNorm);
                // The single deviation of largest magnitude is dropped before the spread is
                // measured, so one spike cannot inflate the SD it is tested against. For example,
                // sorted deviations {-1, 0, 0, 9} keep {-1, 0, 0}.
                int sortNormNewLength = sortNorm.Length - 1;
                double[] newSortNorm = new double[sortNormNewLength];
                // On a tie in magnitude the lowest value is dropped.
                if (Math.Abs(sortNorm[0]) < Math.Abs(sortNorm[norm.Length - 1]))
                {
                    Array.ConstrainedCopy(sortNorm, 0, newSortNorm, 0, sortNormNewLength);
                }
                else
                {
                    Array.ConstrainedCopy(sortNorm, 1, newSortNorm, 0, sortNormNewLength);
                }

                // without points where nothing happens
                if (Math.Abs(newSortNorm.Average()) < TOLERANCE)
                {
                    return 0;
                }

                double SD = newSortNorm.SD();
                // A zero spread would make any deviation infinitely many SDs away, so no point is
                // flagged.
                if (Math.Abs(SD - 0) < TOLERANCE)
                {
                    return 0;
                }
                //we can have more outliers here whereby we do the things by one by one within the given boundaries
                int numberOfOutliers = 0;
                for (int i = 0; i < outlierLabels.Length; i++)
                {
                    // A point needs a deviation above 20 SD, a gap between mean and median of its
                    // raw readings above 1.0, and no earlier label. The counter is local, so each
                    // of the four data sets can flag at most two points.
                    if (Math.Abs(norm[i]) > SD_FACTOR * SD && averageNormData[i] > MIN_RU_DIFF && outlierLabels[i] == PointLabel.NotLabeled && numberOfOutliers < 2)
                    {
                        outlierLabels[i] = PointLabel.ReportPointDataOutlier;
                        numberOfOutliers += 1;
                        // This sets the final mark directly, ahead of the fit-based checks, and is
                        // kept even when the curve later passes the chi2 gate.
                        _markedAsOutlier[i] = true;
                    }
                }
                return numberOfOutliers;

            }
            catch (Exception ex)
            {
                // Any failure while screening one data set counts as no outliers for that set, and
                // the other sets are still checked.
                return 0;
            }

        }

        /// <summary>
        /// Classifyes the datapoints, for which calculations of slope is done
        /// </summary>
        /// <param name="data"></param>
        /// <param name="averageData"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private Double[] CalculateReportPointFeatures(double[][] data, ref double[] averageData)
        {
            if(data == null)
            {
                return null;
            }

            double[] output = new double[data.GetLength(0)];
            averageData = new double[data.GetLength(0)];
            for (int i = 0; i < data.GetLength(0); i++)
            {
                // The slope is taken over the reading index. Centering the readings on their mean
                // does not change the slope.
                output[i] = CalculateSlope(data[i]);
                // With two or fewer readings the mean-median gap is 0, which is never above
                // MIN_RU_DIFF, so such points are never flagged.
                if (data[i] == null || data[i].Length <= 2)
                {
                    averageData[i] = 0d;
                }
                else
                {
                    // A large gap between mean and median shows skewed readings, for example a
                    // jump inside the report window.
                    averageData[i] = Math.Abs(data[i].Average() - data[i].Median());
                }
            }
            return output;
        }

        /// <summary>
        /// Calculates slope of regression line for given data array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private double CalculateSlope(double[] data)
        {
            LinearRegressionExpression regression = new LinearRegressionExpression();
            // With two or fewer readings the slope is reported as 0.
            if (data == null || data.Length <= 2)
            {
                return 0d;
            }
            else
            {
                double avgData = data.Average();
                double[] xData = new double[data.Length];
                double[] yData = new double[data.Length];
                Array.Copy(data, yData, data.Length);
                for (int i = 0; i < data.Length; i++)
                {
                    xData[i] = i;
                    yData[i] -= avgData;
                }
                regression.Fit(xData, yData);
                return regression.Slope;
            }
        }


        /// <summary>
        /// Classifies highly leveraging outlier for the given cleanData, also predicting and diagnoising if the point indeed has a high influence (see also DFFITS)
        /// </summary>
        /// <param name="leverages"></param>
        /// <param name="outlierLabels"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private Int32 LabelHighLeveragePoints(double[] leverages, PointLabel[] outlierLabels)
        {
            int numberOfPoints = _xValues.Length; //this should be calculated only once
            int numberOfHighLeveragePoints = 0;
            if (numberOfPoints == 0)
            {
                return 0;
            }

            // Leverages of an ordinary least-squares fit do not exceed 1. With fewer than 6 points
            // the threshold 6/n is above 1, so no point is labeled here. For example, 5 points
            // give Max(0.85, 1.2) = 1.2, and 10 points give 0.85.
            double poorlyPredictedResidQuantile = Math.Max(_highLeverageLevel, 6.0 / numberOfPoints);

            //labels high leverage points with large residuals

            for (int i = 0; i < numberOfPoints; i++)
            {
                if (leverages[i] > poorlyPredictedResidQuantile && outlierLabels[i] == PointLabel.NotLabeled)
                {
                    outlierLabels[i] = PointLabel.Leverage;
                    _pointDiagnoses[i] += "\r\n" + _LEVERAGE_NOTE;
                    numberOfHighLeveragePoints += 1;
                }
            }
            return numberOfHighLeveragePoints;
        }

        /// <summary>
        /// Classifies influential (not that extreme as leverage) points in a given clean data
        /// </summary>
        /// <param name="DFFITS"></param>
        /// <param name="outlierLabels"></param>
        /// <param name="significance"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private Int32 LabelDFFITSPoints(double[] DFFITS, PointLabel[] outlierLabels, SignificanceLevel significance)
        {
            int numberOfPoints = _xValues.Length; //this should be done out of the function
            int numberOfHighLeveragePoints = 0;

            if (numberOfPoints == 0)
            {
                return 0;
            }
            //has to be done before we have the points classified as high or low leverage in the training mode (masked) step
            double[] poorlyPredictedLeverage= { Math.Max(_highLeverageLevel, 6.0 / numberOfPoints), 0d };
            double[] poorlyPredictedResidQuantile = new double[2];
            poorlyPredictedResidQuantile[0] = SolventCorrectionMath.AdjustedStudentTQuantile(significance, numberOfPoints);
            double[] dffitses = SolventCorrectionMath.DFFITS(poorlyPredictedLeverage, poorlyPredictedResidQuantile);
            for (int i = 0; i < numberOfPoints; i++)
            {
                // Only values above the limit are counted; the sign is not removed.
                if (DFFITS[i] > dffitses[0] && outlierLabels[i] == PointLabel.NotLabeled)
                {
                    outlierLabels[i] = PointLabel.Leverage;
                    _pointDiagnoses[i] += "\r\n" + _LEVERAGE_NOTE;
                    numberOfHighLeveragePoints += 1;
                }
            }
            return numberOfHighLeveragePoints;
        }


        /// <summary>
        ///  To be called after the bad leverage rejection is done.
        ///  It create a mask over outliers in order to take the remainder to be tested athe method calling this method in another iteration
        /// </summary>
        /// <param name="cleanXs"></param>
        /// <param name="cleanYs"></param>
        /// <param name="pointIndices"></param>
        /// <param name="cleanExpression"></param>
        /// <param name="outlierLabels"></param>
        /// <param name="numberOfOutliers"></param>
        /// <remarks></remarks>
        private bool GetCleanData(ref double[] cleanXs, ref double[] cleanYs, ref int[] pointIndices, ref SecondDegreePolynomial cleanExpression, PointLabel[] outlierLabels, int numberOfOutliers)
        {
            int numberOfPoints = _xValues.Length;
            // This assumes numberOfOutliers equals the number of labeled points; otherwise the
            // arrays will not match the points copied.
            int numberOfCleanPoints = numberOfPoints - numberOfOutliers;
            cleanXs = new double[numberOfCleanPoints];
            cleanYs = new double[numberOfCleanPoints];
            pointIndices = new int[numberOfCleanPoints]; //Array to map the indices of non-outlier points from their original to new values
            int k=default(int); //k is an index of the clean data sets
            for (int i = 0; i < numberOfPoints; i++)
            {
                if (outlierLabels[i]== PointLabel.NotLabeled )
                {
                    pointIndices[k] = i;
                    cleanXs[k] = _xValues[i];
                    cleanYs[k] = _yValues[i];
                    k += 1;
                }
            }
            try
            {
                cleanExpression = new SecondDegreePolynomial();
                cleanExpression.Fit(cleanXs, cleanYs);
            }
            catch (BelbeZoException bex)
            {
                // Singular or insufficient data leaves cleanExpression as a new, unfitted
                // polynomial, and the method continues. Other math errors propagate.
                if (!(bex.ExceptionType == BelbeZoExceptionType.SingularMatrix || bex.ExceptionType == BelbeZoExceptionType.InsufficientData))
                {
                    throw;
                }
            }
            // The result is always true, whether or not the fit succeeded.
            return true;
        }

        /// <summary>
        /// Sets _pointPositions with values indicating if given doses are inside the report point range, equal to one of the limits 
        /// or outside the limits.
        /// </summary>
        /// <param name="minReportPointValue"></param>
        /// <param name="maxReportPointValue"></param>
        /// <remarks></remarks>
        private void InitializePointPositions(float minReportPointValue, float maxReportPointValue)
        {
            int numberOfPoints = _xValues.Length;
            double[] sortedXValues = new double[numberOfPoints];
            Array.Copy(_xValues, 0, sortedXValues, 0, numberOfPoints);
            int[] pointIndexes = new int[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
            {
                pointIndexes[i] = i;
            }
            // pointIndexes keeps the mapping from sorted order back to the original point order.
            SolventCorrectionMath.SortPoints(ref sortedXValues, ref pointIndexes);
            _pointPositions = new PointPosition[numberOfPoints];

            for (int i = 0; i < numberOfPoints; i++)
            {//in fact they are all usually inside
                // A point is classed by the report-point range passed in, not by the spread of the
                // x values.
                if (sortedXValues[i] < minReportPointValue || sortedXValues[i] > maxReportPointValue)
                {
                    _pointPositions[pointIndexes[i]] = PointPosition.Outside;
                }
                else
                {
                    _pointPositions[pointIndexes[i]] = PointPosition.Inside;
                }
            }

            //give optional endpoints to just one half
            for (int i = 0; i < numberOfPoints - 1; i++)
            {
                // Scanning in sorted order, an Outside point next to an Inside point becomes
                // Endpoint. For example, with range [1, 5] and x = {0, 1, 3, 6, 8}, 0 and 6 become
                // Endpoint while 8 stays Outside.
                if (_pointPositions[pointIndexes[i]] == PointPosition.Inside && _pointPositions[pointIndexes[i + 1]] == PointPosition.Outside)
                {
                    _pointPositions[pointIndexes[i + 1]] = PointPosition.Endpoint;
                }
                else if (_pointPositions[pointIndexes[i]] == PointPosition.Outside && _pointPositions[pointIndexes[i + 1]] == PointPosition.Inside)
                {
                    _pointPositions[pointIndexes[i]] = PointPosition.Endpoint;
                }
            }

        }


        /// <summary>
        /// Adds the chi2 initial diagnosis
        /// </summary>
        /// <param name="leverages"></param>
        /// <param name="studentizedResiduals"></param>
        /// <param name="DFFITSs"></param>
        /// <remarks></remarks>
        private void SaveInitialDiagnoses(double[] leverages, double[] studentizedResiduals, double[] DFFITSs)
        {
            for (int i = 0; i < _xValues.Length; i++)
            {
                _pointDiagnoses[i] =
                    "leverage=" + Conversions.ToString(leverages[i])
                    + "\r\nStud. Res.=" + Conversions.ToString(studentizedResiduals[i])
                    + "\r\nDFFITS=" + Conversions.ToString(DFFITSs[i]);
            }
        }

        /// <summary>
        /// Tests if the point falls into the user required region for rejection.
        /// </summary>
        /// <remarks></remarks>
        private bool PointIsInExclusionRegion(int pointIndex, RegionOfExclusion exclusionRegion)
        {
            switch (exclusionRegion)
            {
                case RegionOfExclusion.OnlyOutsideNotEdges:
                    return _pointPositions[pointIndex] == PointPosition.Outside;

                case RegionOfExclusion.OutsideAndEdges:
                    return _pointPositions[pointIndex] == PointPosition.Outside || _pointPositions[pointIndex] == PointPosition.Endpoint;

                case RegionOfExclusion.Everywhere:
                    return true;

                // Nowhere, and any other value, permits no new exclusion.
                default:
                    return false;
            }
        }


        /// <summary>
        /// Excludes outliers depending on exclusionRegion (and future additional parameters)
        /// </summary>
        /// <param name="exclusionRegion">Indicates which points are permitted for exclusion.</param>
        /// <param name="excludedPoints">Points from previous exclusion analysis. These points will not be returned to use as good points. If not set - _initiallyMarkedAsOutlier is used as default.</param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool[] ExcludeOutliers(RegionOfExclusion exclusionRegion, bool[] excludedPoints = null)
        {
            if (excludedPoints == null)
            {
                // No copy is made here, so writes below also change _initiallyMarkedAsOutlier and
                // the caller receives that same array.
                excludedPoints = _initiallyMarkedAsOutlier;
            }

            if (_xValues == null)
            {
                return excludedPoints;
            }
            if (excludedPoints.Length != _xValues.Length)
            {
                throw (new ArgumentOutOfRangeException("excludedPoints", "excludedPoints does not have the same length as yValues and xValues"));
            }


            int numberOfPoints = _xValues.Length;
            // maximum points for exclusion in order to be able to fit the curve
            int maxPtsForExclusion = Math.Min(numberOfPoints - _NUMBER_OF_PARAMETERS, (int)Math.Floor(0.5 * (numberOfPoints - 1)));

            int numberOfExcludedPoints = 0;
            // Points are scanned in index order, and the scan stops once the count reaches the
            // limit, so lower indices take precedence when many points qualify.
            for (int i = 0; numberOfExcludedPoints < maxPtsForExclusion && i != numberOfPoints; i++)
            {
                // A point excluded beforehand stays excluded whatever the region; a newly marked
                // point is excluded only when its position lies in the chosen region.
                if (excludedPoints[i] ||
                    (_markedAsOutlier[i] == true
                    && PointIsInExclusionRegion(i, exclusionRegion)))
                {
                    numberOfExcludedPoints += 1;
                    excludedPoints[i] = true;
                }
            }

            return excludedPoints;
        }
    }
}
