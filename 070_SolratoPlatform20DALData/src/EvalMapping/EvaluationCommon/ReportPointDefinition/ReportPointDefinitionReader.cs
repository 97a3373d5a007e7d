/*
 * Loads report point definitions from an XML file and returns one ReportPointDefinitionEntity per
 * reportPointDefinition element, in document order. The file name comes from the
 * PredefinedReportPointsFilename app setting and is resolved against the application base
 * directory. Read loads the whole document and takes its predefinedReportPoints root. Each element
 * is then mapped attribute by attribute. Required attributes throw when absent or malformed, and
 * optional ones fall back to defaults.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Data.EvalMapping.EvaluationCommon.ReportPointDefinition
{
	public static class ReportPointDefinitionReader
	{
		private const string ReportPointNode = "reportPointDefinition";
		        private const string NameAttribute = "name";
		private const string RelativeTimeAttribute = "relativeTime";
		private const string WindowAttribute = "window";
		private const string BaselineAttribute = "baseline";
		private const string InjectionTypeAttribute = "injectionType";
		private const string NamedSubInjectionAttribute = "namedSubInjection";
		private const string RelativePositionAttribute = "relativePosition";
		private const string RelativeReportPointNameAttribute = "relativeReportPointName";
		private const string IsUsedAttribute = "isUsed";
		private const string IsPredefinedAttribute = "isPredefined";
		
		public static List<ReportPointDefinitionEntity> Read()
		{
			// If the root element is not named predefinedReportPoints, Element returns null and
			// the list reader fails with a NullReferenceException.
			return ReadReportPointDefinitionList(XDocument.Load(GetFilename()).Element("predefinedReportPoints"));
		}

		private static List<ReportPointDefinitionEntity> ReadReportPointDefinitionList(XElement element)
		{
            var result = new List<ReportPointDefinitionEntity>();

			// Only direct children with this name are read and any other children are ignored, so
			// a root with no such children yields an empty list.
			foreach (var reportPointDefinitionElement in element.Elements(ReportPointNode))
			{
				var reportPointDefinition = new ReportPointDefinitionEntity();
				ReadReportPointDefinition(reportPointDefinitionElement, reportPointDefinition);
				result.Add(reportPointDefinition);
			}

			return result;
		}

		private static void ReadReportPointDefinition(XElement element, ReportPointDefinitionEntity reportPointDefinition)
		{
			// Casting a missing attribute to string gives null rather than throwing, so Name is
			// the only text field that can end up null.
			reportPointDefinition.Name = (string)element.Attribute(NameAttribute);
			// The float, int and bool conversions throw ArgumentNullException when the attribute
			// is missing and FormatException on unparsable text. They parse with XmlConvert, so
			// "1.5" is accepted regardless of culture and bool takes "true", "false", "1" or "0".
			reportPointDefinition.RelativeTime = (float)element.Attribute(RelativeTimeAttribute);
			reportPointDefinition.Window = (int)element.Attribute(WindowAttribute);
			reportPointDefinition.Baseline = (bool)element.Attribute(BaselineAttribute);
			// The match ignores case, so "sample" and "Sample" both parse. A missing attribute
			// passes null to Enum.Parse, which throws.
			reportPointDefinition.InjectionType = (InjectionTypeDal)Enum.Parse(typeof(InjectionTypeDal), (string)element.Attribute(InjectionTypeAttribute), true);

			// This local is reassigned below for the other optional attributes, and each
			// assignment reads a different attribute.
			var namedSubInjectionAttribute = element.Attribute(NamedSubInjectionAttribute);
			// An absent namedSubInjection means None.
			reportPointDefinition.NamedSubInjection = namedSubInjectionAttribute == null ? NamedSubInjectionTypeDal.None : (NamedSubInjectionTypeDal)Enum.Parse(typeof(NamedSubInjectionTypeDal), (string)namedSubInjectionAttribute, true);

			// This attribute is required and is matched case-insensitively like InjectionType.
			reportPointDefinition.RelativePositionDal = (RelativePositionDal)Enum.Parse(typeof(RelativePositionDal), (string)element.Attribute(RelativePositionAttribute), true);

			namedSubInjectionAttribute = element.Attribute(RelativeReportPointNameAttribute);
			// An absent relativeReportPointName becomes an empty string, not null.
			reportPointDefinition.RelativeReportPointName = namedSubInjectionAttribute != null ? (string)namedSubInjectionAttribute : "";
			
			namedSubInjectionAttribute = element.Attribute(IsUsedAttribute);
			// An absent attribute means false, while a present one must be valid xs:boolean text
			// or the cast throws.
			reportPointDefinition.IsUsed = namedSubInjectionAttribute != null && (bool)namedSubInjectionAttribute;
			
			namedSubInjectionAttribute = element.Attribute(IsPredefinedAttribute);
			reportPointDefinition.IsPredefined = namedSubInjectionAttribute != null && (bool)namedSubInjectionAttribute;
		}

	    private static string GetFilename()
	    {
	        // FullName turns the AppDomain base directory into an absolute path.
	        var path = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).FullName;
	        // If the setting is missing, filename is null and Path.Combine throws. If it holds an
	        // absolute path, Path.Combine returns that path unchanged.
	        var filename = ConfigurationManager.AppSettings.Get("PredefinedReportPointsFilename");
	        return Path.Combine(path, filename);
	    }
	}
}
