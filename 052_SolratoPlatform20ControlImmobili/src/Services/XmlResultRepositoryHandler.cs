/*
 * Converts immobilization results to and from an XML string: a runData root holding a chip element
 * and a results element, with one result element per row. Export writes every Result field except
 * State and RunId, so those two keep their defaults after loading. The As* extension methods turn
 * a child element that may be missing into a typed value. Most of them fall back to a default
 * rather than failing, so XML without elements such as stepType still loads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Solrato.Platform20.Control.ImmobilizationResult.Models;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ImmobilizationResult.Services
{
    public static class XmlResultRepositoryHandler
    {
        private const string KeyRundata = "runData";
        public const string KeyResults = "results";
        public const string KeyResult = "result";
        public const string KeyChip = "chip";
        public const string KeyChannel = "channel";
        public const string KeyFlowCell = "flowCell";
        public const string KeyCycleType = "cycleType";
        public const string KeyLigand = "ligand";
        public const string KeyMethod = "method";
        public const string KeyMW = "molecularWeight";
        public const string KeyContactTime = "contactTime";
        public const string KeyFlowRate = "flowRate";
        public const string KeyResponseBound = "responseBound";
        /// <summary>
        /// Reading uses the same constant, so the element name responseFinale must stay exactly as
        /// spelled; with any other name, stored XML would load ResponseFinal as null.
        /// </summary>
        public const string KeyResponseFinal = "responseFinale";
        public const string KeyImmobilizationDate = "immobilizationDate";
        public const string KeyComments = "comments";
        public const string KeyStepType = "stepType";
        public const string KeyGuidingFlowCell = "guidingFlowCell";
        public const string KeyGuidingChannel = "guidingChannel";
        public const string KeyTargetLevel = "targetLevel";
        public const string KeyAimForResultType = "aimForResultType";

        public static string ExportResultToXml(string chip, List<Result> resultCollection)
        {
            // Ints, doubles and enums passed directly are written by XElement through XmlConvert,
            // which does not depend on culture; enums are written as their names, such as AimFor.
            // Null strings and a null MolecularWeight give empty elements, which read back as
            // empty strings and as null respectively.
            var defintion = new XElement(
                KeyRundata,
                new XElement(KeyChip, chip),
                new XElement(KeyResults,
                             from resultItem in resultCollection
                             select new XElement(
                                 KeyResult,
                                 new XElement(KeyChannel, resultItem.Channel.ToString(CultureInfo.InvariantCulture)),
                                 new XElement(KeyFlowCell, resultItem.FlowCell),
                                 new XElement(KeyCycleType, resultItem.CycleType),
                                 new XElement(KeyLigand, resultItem.Ligand),
                                 new XElement(KeyMW, resultItem.MolecularWeight),
                                 new XElement(KeyContactTime, resultItem.ContactTime),
                                 new XElement(KeyFlowRate, resultItem.Flow),
                                 new XElement(KeyResponseBound, resultItem.ResponseBound.HasValue ? resultItem.ResponseBound.Value.ToString(CultureInfo.InvariantCulture) : ""),
                                 new XElement(KeyResponseFinal, resultItem.ResponseFinal.HasValue ? resultItem.ResponseFinal.Value.ToString(CultureInfo.InvariantCulture) : ""),
                                 new XElement(KeyImmobilizationDate, XmlConvert.ToString(resultItem.ImmobilizationDate)),
                                 new XElement(KeyComments, resultItem.Comments),
                                 new XElement(KeyStepType, resultItem.StepType),
                                 new XElement(KeyGuidingFlowCell, resultItem.GuidingFlowCell),
                                 new XElement(KeyGuidingChannel, resultItem.GuidingChannel),
                                 new XElement(KeyTargetLevel, resultItem.TargetLevel),
                                 new XElement(KeyAimForResultType, resultItem.AimForResultType))));
            return defintion.ToString();
        }

        /// <summary>
        /// Parses the whole string and returns the text of the root's chip child, or null when
        /// there is none. Malformed XML makes XElement.Parse throw.
        /// </summary>
        public static string GetChipNameFromResults(string definition)
        {
            var xmlDoc = XElement.Parse(definition);
            return xmlDoc.Element(KeyChip).AsString();
        }

        /// <summary>
        /// Takes result elements at any depth under the root's results child and sorts them by
        /// FlowCell, then by Channel. For example, (flow cell, channel) rows (2,1), (1,2), (1,1)
        /// come back as (1,1), (1,2), (2,1).
        /// </summary>
        public static List<Result> LoadResultsFromXml(string definition)
        {
            var xmlDoc = XElement.Parse(definition);
            return (from myResult in xmlDoc.Elements(KeyResults).Descendants(KeyResult)
                    select new Result
                    {
                        Channel = myResult.Element(KeyChannel).AsInteger(),
                        FlowCell = myResult.Element(KeyFlowCell).AsInteger(),
                        CycleType = myResult.Element(KeyCycleType).AsString(),
                        Ligand = myResult.Element(KeyLigand).AsString(),
                        MolecularWeight = myResult.Element(KeyMW).AsIntNullable(),
                        ContactTime = myResult.Element(KeyContactTime).AsDouble(),
                        Flow = myResult.Element(KeyFlowRate).AsInteger(),
                        ResponseBound = myResult.Element(KeyResponseBound).AsDoubleNullable(),
                        ResponseFinal = myResult.Element(KeyResponseFinal).AsDoubleNullable(),
                        ImmobilizationDate = myResult.Element(KeyImmobilizationDate).AsDateTimeOffset(),
                        Comments = myResult.Element(KeyComments).AsString(),
                        StepType = myResult.Element(KeyStepType).AsStepType(),
                        GuidingFlowCell = myResult.Element(KeyGuidingFlowCell).AsInteger(),
                        GuidingChannel = myResult.Element(KeyGuidingChannel).AsInteger(),
                        TargetLevel = myResult.Element(KeyTargetLevel).AsInteger(),
                        AimForResultType = myResult.Element(KeyAimForResultType).AsAimForResultType()
                    })
                         .OrderBy(x => x.FlowCell)
                         .ThenBy(x => x.Channel)
                         .ToList();
        }

        /// <summary>
        /// A missing element, or text that is neither a member name nor a number, gives Default.
        /// Matching is case sensitive, and a number outside the declared members still parses and
        /// is returned.
        /// </summary>
        public static AimForResultType AsAimForResultType(this XElement self)
        {
            if (self == null)
            {
                return AimForResultType.Default;
            }
            AimForResultType result;
            if (Enum.TryParse(self.Value, out result))
            {
                return result;
            }
            return AimForResultType.Default;
        }

        /// <summary>
        /// Unlike AsAimForResultType, a missing element gives ContactTime while unparseable text
        /// gives Default; ResultItemViewModel shows both as Contact time.
        /// </summary>
        public static StepType AsStepType(this XElement self)
        {
            if (self == null)
            {
                return StepType.ContactTime;
            }
            StepType result;
            if (Enum.TryParse(self.Value, out result))
            {
                return result;
            }
            return StepType.Default;
        }

        public static string AsString(this XElement self)
        {
            return self == null ? null : self.Value;
        }

        /// <summary>
        /// A missing element, or text that int.TryParse rejects with the current culture (including
        /// values beyond Int32), gives 0.
        /// </summary>
        public static int AsInteger(this XElement self)
        {
            if (self == null)
            {
                return 0;
            }
            int result;
            if (int.TryParse(self.Value, out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// NumberStyles.Number allows a sign, a decimal point and thousands separators but no
        /// exponent, so text such as 1E+20 gives 0.
        /// </summary>
        public static double AsDouble(this XElement self)
        {
            if (self == null)
            {
                return 0;
            }
            double result;
            if (double.TryParse(self.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// A missing element gives the default DateTimeOffset. Present text, even when empty, must
        /// be a valid xsd:dateTime like the export writes, or XmlConvert throws FormatException.
        /// </summary>
        public static DateTimeOffset AsDateTimeOffset(this XElement self)
        {
            return self == null ? new DateTimeOffset() : XmlConvert.ToDateTimeOffset(self.Value);
        }

        /// <summary>
        /// Missing or empty elements give null, which matches how a null MolecularWeight is
        /// exported. Any other text goes through XElement's explicit int? conversion, which throws
        /// FormatException on non-integer text.
        /// </summary>
        public static int? AsIntNullable(this XElement self)
        {
            if (self == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(self.Value))
            {
                return null;
            }
            return (int?)self;
        }

        /// <summary>
        /// NumberStyles.Float accepts exponents, so 1.5E+3 reads as 1500; unparseable text gives
        /// null.
        /// </summary>
        public static double? AsDoubleNullable(this XElement self)
        {
            if (self == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(self.Value))
            {
                return null;
            }
            double result;
            if (double.TryParse(self.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return null;
        }
    }
}
