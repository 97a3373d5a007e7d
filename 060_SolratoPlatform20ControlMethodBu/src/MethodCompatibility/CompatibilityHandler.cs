/*
 * Runs a method through each active system configuration's checker and keeps the results: per-type
 * errors for the included configurations, and the instrument types among all configurations that
 * report no errors. UpdateCompatibility recomputes both and then notifies the callback.
 * CheckAndUpdateMethodTemplateCompatibility refuses when every included configuration reports
 * errors; otherwise it syncs the template's supported types with the configurations that accept
 * the method. InstrumentTypeCompatibility pairs a type's name and enum value with its error list.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
	public class CompatibilityHandler
	{
		private readonly ActiveConfigurations _activeConfigurations;
		private readonly ICompatibilityHandlerCallBack _compatibilityHandlerCallBack;

		public IEnumerable<InstrumentTypeCompatibility> CurrentCompatibilities { get; private set; }
		public List<InstrumentType> SupportedInstrumentTypes { get; private set; }

		public CompatibilityHandler(ActiveConfigurations activeConfigurations, ICompatibilityHandlerCallBack compatibilityHandlerCall)
		{
			_activeConfigurations = activeConfigurations;
			_compatibilityHandlerCallBack = compatibilityHandlerCall;
			// Both start empty so readers before the first update see empty collections, not null.
			CurrentCompatibilities = new List<InstrumentTypeCompatibility>();
			SupportedInstrumentTypes = new List<InstrumentType>();
		}

		public void UpdateCompatibility(Method method)
		{
			CurrentCompatibilities = GetIncludedInstrumentTypeCompability(method);

			SupportedInstrumentTypes = GetAllInstrumentTypeCompability(method)
				.Where(x => !x.Errors.Any())
				.Select(x => x.InstrumentType)
				.ToList();

			// The callback runs after both properties are assigned, so handlers read this method's
			// results.
			_compatibilityHandlerCallBack.CompatibilityUpdated();
		}

		private IEnumerable<InstrumentTypeCompatibility> GetIncludedInstrumentTypeCompability(Method method)
		{
			var includedTypes = new List<InstrumentTypeCompatibility>();
			
			// Reverse sets the order of the returned list: last configuration first.
			foreach (var systemModel in _activeConfigurations.Included.Reverse())
			{
				includedTypes.Add(new InstrumentTypeCompatibility(
					systemModel.SystemConfiguration.InstrumentType,
					systemModel.SystemConfiguration.InstrumentTypeEnum,
					systemModel.MethodBuilderInstrumentConfiguration.MethodCompatibilityChecker.GetCompatibilityError(method).ToList()));
			}
			return includedTypes;
		}
		
		private IEnumerable<InstrumentTypeCompatibility> GetAllInstrumentTypeCompability(Method method)
		{
			var compatibilityInfos = new List<InstrumentTypeCompatibility>();
 
			foreach (var systemModel in _activeConfigurations.All.Reverse())
			{
				compatibilityInfos.Add(new InstrumentTypeCompatibility(
					systemModel.SystemConfiguration.InstrumentType,
					systemModel.SystemConfiguration.InstrumentTypeEnum,
					systemModel.MethodBuilderInstrumentConfiguration.MethodCompatibilityChecker.GetCompatibilityError(method).ToList()));
			}
			 
			return compatibilityInfos;
		}
		
		public bool CheckAndUpdateMethodTemplateCompatibility(MethodTemplate methodTemplate, Method method, out string messageText)
		{
			// On failure the template is left unchanged and messageText explains why.
			if (!CheckIncludedInstrumentTypesCompatibility(method, out messageText))
				return false;
			
			UpdateMethodTemplateSupportedInstrumentTypes(methodTemplate, method);
			
			return true;
		}

		private bool CheckIncludedInstrumentTypesCompatibility(Method method, out string messageText)
		{
			// All is true on an empty sequence, so having no included configurations also fails;
			// one included configuration with no errors is enough to pass.
			if (GetIncludedInstrumentTypeCompability(method).All(x => x.Errors.Any()))
			{
				messageText = "The method cannot be saved due to missing instrument compatibility regarding:\nTemperature setting";

				return false;
			}
			messageText = string.Empty;
			return true;
		}

		private void UpdateMethodTemplateSupportedInstrumentTypes(MethodTemplate methodTemplate, Method method)
		{
			// Example: A has errors and is in the template, B has none and is absent; A's entry is
			// removed and an entry for B is added. Types not covered by any configuration keep
			// their entries.
			foreach (var compatibility in GetAllInstrumentTypeCompability(method))
			{
				if (compatibility.Errors.Any())
				{
					// Only the first matching entry is removed.
					var instrumentTypeMethodTemplate = methodTemplate.SupportedInstrumentTypes.FirstOrDefault(x => x.InstrumentType == compatibility.InstrumentType);
					if (instrumentTypeMethodTemplate != null)
					{
						methodTemplate.SupportedInstrumentTypes.Remove(instrumentTypeMethodTemplate);
					}
				}
				else if (methodTemplate.SupportedInstrumentTypes.All(x => x.InstrumentType != compatibility.InstrumentType))
				{
					methodTemplate.SupportedInstrumentTypes.Add(new InstrumentTypeMethodTemplate
					{
						InstrumentType = compatibility.InstrumentType
					});
				}
			}
		}
	}
	/// <summary>
	/// An empty Errors list means the type accepts the method; the list passed in is stored as is.
	/// </summary>
	public class InstrumentTypeCompatibility
	{
		public List<string> Errors { get; }
		public string InstrumentTypeName { get; }
		public InstrumentType InstrumentType { get; }

		public InstrumentTypeCompatibility(

			string instrumentTypeName,
			InstrumentType instrumentType,
			List<string> errors)
		{
			InstrumentTypeName = instrumentTypeName;
			InstrumentType = instrumentType;
			Errors = errors;

		}
	}
}
