/*
 * Converts entity models from the 2.0 schema to the 2.1 schema with a single AutoMapper mapper.
 * The constructor registers one map per entity type through the nested configurator classes,
 * validates the whole configuration and keeps the resulting mapper. The four public Map overloads
 * then use that mapper for runs, evaluations, method templates and evaluation templates, and
 * nested entities follow the registered maps. Members new in 2.1 are ignored, set to fixed values,
 * or filled in by after-map callbacks. For runs, the callback derives used/reference flow cell
 * pairs from a detection string and copies them onto every mapped cycle; for method templates and
 * their versions, it computes the supported instrument types from the mapped target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters.Version1To2;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models;
using Version2_0 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0;
using Version2_1 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels
{
#pragma warning disable CS0618 // Supress warnings on obsolete members
	/// <summary>
	/// Each instance builds and validates its own mapper in the constructor, so reuse one instance
	/// for many conversions rather than creating one per entity.
	/// </summary>
	public class EntityModelsConverter20To21
	{
		/// <summary>
		/// Built once in the constructor and only read afterwards; every Map overload goes through
		/// it.
		/// </summary>
		private readonly IMapper _mapper;

		/// <summary>
		/// AllowNullCollections and AllowNullDestinationValues let null source collections and
		/// values map to null instead of empty or default objects. DisableConstructorMapping makes
		/// AutoMapper create targets through their parameterless constructors and then set members.
		/// </summary>
		public EntityModelsConverter20To21()
		{
			var profile = new MapperConfiguration(
				c =>
					{
						c.AllowNullCollections = true;
						c.AllowNullDestinationValues = true;

						c.DisableConstructorMapping();

						MapperConfigurator.CreateMapperConfiguration(c);
					});

			// Throws if any 2.1 member is neither matched by name, ignored nor given a value, or
			// if a nested type has no map. Adding a member to a 2.1 model therefore needs a
			// matching rule in one of the configurators below.
			profile.AssertConfigurationIsValid();

			_mapper = profile.CreateMapper();
		}

		/// <summary>
		/// Nested objects such as cycles are converted through their own registered maps, and the
		/// run's after-map callback then adds reference flow cell mappings to those cycles.
		/// </summary>
		public Version2_1.Models.Run Map(Version2_0.Models.Run source)
		{
			return _mapper.Map<Version2_1.Models.Run>(source);
		}

		public Version2_1.Models.Evaluation Map(Version2_0.Models.Evaluation source)
		{
			return _mapper.Map<Version2_1.Models.Evaluation>(source);
		}

		public Version2_1.Models.MethodTemplate Map(Version2_0.Models.MethodTemplate source)
		{
			return _mapper.Map<Version2_1.Models.MethodTemplate>(source);
		}

		public Version2_1.Models.EvaluationTemplate Map(Version2_0.Models.EvaluationTemplate source)
		{
			return _mapper.Map<Version2_1.Models.EvaluationTemplate>(source);
		}

		/// <summary>
		/// Only groups the two configurator halves; all maps must be registered before the
		/// constructor validates the configuration, because maps refer to each other through nested
		/// members.
		/// </summary>
		private static class MapperConfigurator
		{
			public static void CreateMapperConfiguration(IMapperConfiguration c)
			{
				MapperConfiguratorAtoF.CreateMapperConfiguration(c);
				MapperConfiguratorItoX.CreateMapperConfiguration(c);
			}
		}

		private static class MapperConfiguratorAtoF
		{
			public static void CreateMapperConfiguration(IMapperConfiguration c)
			{
				CreateMapperConfigurationForClassesAtoB(c);
				CreateMapperConfigurationForClassesCtoC(c);
				CreateMapperConfigurationForClassesDtoF(c);
			}

			private static void CreateMapperConfigurationForClassesAtoB(IMapperConfiguration c)
			{
				// Converted rows are marked as not imported, and the Chip, NewChip and
				// ActionHistoryRuns members are left as the target constructor sets them.
				c.CreateMap<ActivityHistory, Version2_1.Models.ActivityHistory>()
					.ForMember(
						target => target.IsImported,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.Chip,
						opt => opt.Ignore())
					.ForMember(
						target => target.NewChip,
						opt => opt.Ignore())
					.ForMember(
						target => target.ActionHistoryRuns,
						opt => opt.Ignore());

				c.CreateMap<AllowedClientVersion, Version2_1.Models.AllowedClientVersion>();

				c.CreateMap<AuditTrailEntry, Version2_1.Models.AuditTrailEntry>()
					.ForMember(
						target => target.EvaluationDatas,
						opt => opt.Ignore());

				c.CreateMap<Axistype, Version2_1.Models.Axistype>();

				// Every ignored member here is a collection on the 2.1 user with no 2.0
				// counterpart, so none of them is filled by the conversion.
				c.CreateMap<SolratoUser, Version2_1.Models.SolratoUser>()
					.ForMember(
						target => target.EvaluationDatasModifiedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.EvaluationDatasCreatedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.EvaluationProtectedDatasModifiedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.EvaluationProtectedDatasCreatedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedMethodTemplatesCreatedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedEvaluationTemplatesCreatedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedMethodTemplatesModifiedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedEvaluationTemplatesModifiedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedVersions,
						opt => opt.Ignore())
					.ForMember(
						target => target.SignatureConfigs,
						opt => opt.Ignore())
					.ForMember(
						target => target.SignaturesSignedBy,
						opt => opt.Ignore())
					.ForMember(
						target => target.ActionHistoryFilters,
						opt => opt.Ignore())
					.ForMember(
						target => target.SupportedInstrumentTypes,
						opt => opt.Ignore());
			}

			private static void CreateMapperConfigurationForClassesCtoC(IMapperConfiguration c)
			{
				c.CreateMap<Chip, Version2_1.Models.Chip>()
					.ForMember(
						target => target.ActivityHistories,
						opt => opt.Ignore())
					.ForMember(
						target => target.ActionHistoryIgnoredReminders,
						opt => opt.Ignore())
					.ForMember(
						target => target.ActionHistoryUserDefines,
						opt => opt.Ignore())
					.ForMember(
						target => target.NewChipActivityHistories,
						opt => opt.Ignore());

				c.CreateMap<ChipSpot, Version2_1.Models.ChipSpot>();

				c.CreateMap<Curve, Version2_1.Models.Curve>();

				c.CreateMap<CurveMetaData, Version2_1.Models.CurveMetaData>();

				// Locked is ignored and ReferenceFlowCellMappings is left for the run's after-map
				// callback, which adds the mappings to each cycle after the run and its cycles are
				// mapped.
				c.CreateMap<Cycle, Version2_1.Models.Cycle>()
					.ForMember(
						target => target.Locked,
						opt => opt.Ignore())
					.ForMember(
						target => target.ReferenceFlowCellMappings,
						opt => opt.Ignore());

				c.CreateMap<CycleEvent, Version2_1.Models.CycleEvent>();

				c.CreateMap<CycleMetaData, Version2_1.Models.CycleMetaData>();
			}

			private static void CreateMapperConfigurationForClassesDtoF(IMapperConfiguration c)
			{
				c.CreateMap<DbVersion, Version2_1.Models.DbVersion>();

				c.CreateMap<DetectorRead, Version2_1.Models.DetectorRead>();

				// XValuesInteger is not derived from the 2.0 dip; it keeps whatever value the
				// target constructor gives it.
				c.CreateMap<Dip, Version2_1.Models.Dip>()
					.ForMember(
						target => target.XValuesInteger,
						opt => opt.Ignore());

				c.CreateMap<DipWarning, Version2_1.Models.DipWarning>();

				c.CreateMap<Evaluation, Version2_1.Models.Evaluation>()
					.ForMember(
						target => target.IsImported,
						opt => opt.UseValue(false));

				c.CreateMap<EvaluationData, Version2_1.Models.EvaluationData>()
					.ForMember(
						target => target.VersionDraftComment,
						opt => opt.Ignore())
					.ForMember(
						target => target.AuditTrailEntrys,
						opt => opt.Ignore());

				c.CreateMap<EvaluationDataVersion, Version2_1.Models.EvaluationDataVersion>();

				c.CreateMap<EvaluationTemplate, Version2_1.Models.EvaluationTemplate>()
					.ForMember(
						target => target.FeatureValues,
						opt => opt.Ignore())
					.ForMember(
						target => target.IsImported,
						opt => opt.UseValue(false));

				c.CreateMap<EvaluationTemplateVersion, Version2_1.Models.EvaluationTemplateVersion>();

				c.CreateMap<FavoriteFolder, Version2_1.Models.FavoriteFolder>();

				c.CreateMap<FeatureForEvaluation, Version2_1.Models.FeatureForEvaluation>();

				c.CreateMap<FeatureMethodTemplateVersion, Version2_1.Models.FeatureMethodTemplateVersion>();

				// The Normal* navigation members and ParentFolder are ignored, and IsExpanded
				// starts as false for every converted folder.
				c.CreateMap<Folder, Version2_1.Models.Folder>()
					.ForMember(
						target => target.NormalChildFolders,
						opt => opt.Ignore())
					.ForMember(
						target => target.NormalParentFolder,
						opt => opt.Ignore())
					.ForMember(
						target => target.IsExpanded,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.ParentFolder,
						opt => opt.Ignore());
			}
		}

		private static class MapperConfiguratorItoX
		{
			/// <summary>
			/// Instruments of these four types take their detection string from the run's
			/// EnvironmentKeyWord; all others take it from UsedMdl.
			/// </summary>
			private static readonly IReadOnlyCollection<InstrumentType> LegacyInstrumentTypes =
				new[]
				{
					InstrumentType.Solrato1000,
					InstrumentType.Solrato2000,
					InstrumentType.Solrato3000,
					InstrumentType.SolratoT100
				};

			public static void CreateMapperConfiguration(IMapperConfiguration c)
			{
				CreateMapperConfigurationForClassesItoI(c);
				CreateMapperConfigurationForClassesMtoS(c);
				CreateMapperConfigurationForClassesRtoX(c);
			}

			private static void CreateMapperConfigurationForClassesItoI(IMapperConfiguration c)
			{
				c.CreateMap<Ifc, Version2_1.Models.Ifc>();

				// All new Locked flags start false and the three Used flags start true.
				// ConcentrationUnit is read from the owning run through the Curve, Cycle and Run
				// chain of the source inject data.
				c.CreateMap<InjectData, Version2_1.Models.InjectData>()
					.ForMember(
						target => target.SolutionLocked,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.ConcentrationLocked,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.MolecularWeightLocked,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.MixSolutionLocked,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.DilutionFactorLocked,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.ControlTypeLocked,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.ConcentrationUsed,
						opt => opt.UseValue(true))
					.ForMember(
						target => target.MolecularWeightUsed,
						opt => opt.UseValue(true))
					.ForMember(
						target => target.DilutionFactorUsed,
						opt => opt.UseValue(true))
					.ForMember(
						target => target.ConcentrationUnit,
						opt => opt.MapFrom(a => a.Curve.Cycle.Run.ConcentrationUnitType));

				c.CreateMap<InjectMetaData, Version2_1.Models.InjectMetaData>()
					.ForMember(
						target => target.ValueLocked,
						opt => opt.UseValue(false));

				c.CreateMap<Instrument, Version2_1.Models.Instrument>()
					.ForMember(target => target.ActionHistoryIgnoredReminders, opt => opt.Ignore())
					.ForMember(target => target.ActionHistoryUserDefines, opt => opt.Ignore());
			}

			private static void CreateMapperConfigurationForClassesMtoS(IMapperConfiguration c)
			{
				c.CreateMap<Marker, Version2_1.Models.Marker>();

				c.CreateMap<MarkerTemplate, Version2_1.Models.MarkerTemplate>();

				c.CreateMap<MarkerTemplateLastUsed, Version2_1.Models.MarkerTemplateLastUsed>();

				// SupportedInstrumentTypes is ignored during member mapping and computed
				// afterwards by CreateSupportedInstrumentTypes, which reads the already mapped
				// target.
				c.CreateMap<MethodTemplate, Version2_1.Models.MethodTemplate>()
					.ForMember(
						target => target.Features,
						opt => opt.Ignore())
					.ForMember(
						target => target.FilePath,
						opt => opt.Ignore())
					.ForMember(
						target => target.IsImported,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.SupportedInstrumentTypes,
						opt => opt.Ignore())
					.AfterMap(CreateSupportedInstrumentTypes);

				// Same pattern as the method template map: the supported instrument types are
				// computed from the mapped version after its members are set.
				c.CreateMap<MethodTemplateVersion, Version2_1.Models.MethodTemplateVersion>()
					.ForMember(
						target => target.SupportedInstrumentTypes,
						opt => opt.Ignore())
					.AfterMap(CreateSupportedInstrumentTypes);

				c.CreateMap<PublishedProcedure, Version2_1.Models.PublishedProcedure>();

				c.CreateMap<PublishedFolder, Version2_1.Models.PublishedFolder>()
					.ForMember(
						target => target.NormalChildFolders,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedParentFolder,
						opt => opt.Ignore())
					.ForMember(
						target => target.IsExpanded,
						opt => opt.UseValue(false))
					.ForMember(
						target => target.ParentFolder,
						opt => opt.Ignore());

				c.CreateMap<PublishedVersion, Version2_1.Models.PublishedVersion>()
					.ForMember(
						target => target.PublishedVersionStatus,
						opt => opt.Ignore())
					.ForMember(
						target => target.EffectiveDateDisplayValue,
						opt => opt.Ignore());
			}

			private static void CreateMapperConfigurationForClassesRtoX(IMapperConfiguration c)
			{
				c.CreateMap<ReportPoint, Version2_1.Models.ReportPoint>();

				// PublishedVersion, Features and MethodTemplate are not mapped. The after-map runs
				// once the cycles exist on the target, so it can add flow cell mappings to them.
				c.CreateMap<Version2_0.Models.Run, Version2_1.Models.Run>()
					.ForMember(
						target => target.PublishedVersion,
						opt => opt.Ignore())
					.ForMember(
						target => target.Features,
						opt => opt.Ignore())
					.ForMember(
						target => target.MethodTemplate,
						opt => opt.Ignore())
					.AfterMap(CreateReferenceFlowCellMappings);

				c.CreateMap<RunMetaData, Version2_1.Models.RunMetaData>();

				c.CreateMap<RunType, Version2_1.Models.RunType>()
					.ForMember(target => target.ActionHistoryIgnoredReminders, opt => opt.Ignore());

				c.CreateMap<Spot, Version2_1.Models.Spot>();

				c.CreateMap<TimeCorrection, Version2_1.Models.TimeCorrection>();

				c.CreateMap<UserParameter, Version2_1.Models.UserParameter>();

				c.CreateMap<Version2_0.Models.Version, Version2_1.Models.Version>()
					.ForMember(
						target => target.EvaluationDatas,
						opt => opt.Ignore())
					.ForMember(
						target => target.EvaluationProtectedDatas,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedMethodTemplates,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedEvaluationTemplates,
						opt => opt.Ignore())
					.ForMember(
						target => target.PublishedVersions,
						opt => opt.Ignore());

				c.CreateMap<XDeltaValue, Version2_1.Models.XDeltaValue>();
			}

			/// <summary>
			/// Null keyword strings become empty, which makes both detection readers fall back to
			/// their defaults. A missing instrument yields type value 0, which takes the legacy
			/// branch only if one of the four listed types has that value.
			/// </summary>
			private static void CreateReferenceFlowCellMappings(Version2_0.Models.Run originalRun, Version2_1.Models.Run newRun)
			{
				var legacySensorLayoutKeyWord = originalRun.EnvironmentKeyWord ?? string.Empty;
				var nonLegacySensorLayoutKeyWord = originalRun.UsedMdl ?? string.Empty;

				// ToList materialises the lazy parse once, so every cycle receives the same
				// sequence of pairs.
				var referenceFlowCellMappings = ParseDetection(
					LegacyInstrumentTypes.Contains(originalRun.Instrument?.Type ?? 0)
						? GetLegacyInstrumentTypeDetection(legacySensorLayoutKeyWord)
						: GetNonLegacyInstrumentTypeDetection(nonLegacySensorLayoutKeyWord)).ToList();

				AddReferenceFlowCellMappings(newRun.Cycles, referenceFlowCellMappings);
			}

			/// <summary>
			/// Reads the detection string from one of two keyword formats, chosen by which marker
			/// appears first in the checks. If the XML marker is present but yields nothing, the
			/// key=value form is not tried and the default is returned.
			/// </summary>
			private static string GetLegacyInstrumentTypeDetection(string environmentKeyword)
			{
				if (environmentKeyword.IndexOf("<Detection>", StringComparison.Ordinal) > -1)
				{
					XElement xEnvironmentKeyWord = null;
					try
					{
						// Malformed XML is swallowed, leaving the element null so the lookup below
						// yields null and the default applies.
						xEnvironmentKeyWord = XElement.Parse(environmentKeyword);
					}
					catch (XmlException)
					{
					}

					// Only a Detection element under a BlrImport element under the root is read.
					var detection = (string)xEnvironmentKeyWord?.Element("BlrImport")?.Element("Detection");
					if (!string.IsNullOrEmpty(detection))
					{
						return detection;
					}
				}
				else if (environmentKeyword.IndexOf("Detection=", StringComparison.Ordinal) > -1)
				{
					// For example, "Mode=A\nDetection=2-1,4-3\r" gives "2-1,4-3": the trim removes
					// the trailing carriage return. Lines holding more than one '=' are skipped,
					// and the key must match exactly and case-sensitively.
					var detection = environmentKeyword.Split('\n')
						.Select(s => s.Split('='))
						.Where(p => p.Length == 2 && string.Equals(p[0], "Detection", StringComparison.Ordinal))
						.Select(p => p[1].Trim())
						.FirstOrDefault();
					if (!string.IsNullOrEmpty(detection))
					{
						return detection;
					}
				}

				// Default used when no detection value is found in the legacy keyword.
				return "2-1,4-3";
			}

			/// <summary>
			/// Takes the first line beginning with "DETECTION " in any letter case, after trimming
			/// each line. For example, "DETECTION 2-1,4-3 -c 5" gives "2-1,4-3", because everything
			/// from the first "-c" in any case is cut off. With no such line the default "2-1" is
			/// returned.
			/// </summary>
			private static string GetNonLegacyInstrumentTypeDetection(string usedMdl)
			{
				var detection = usedMdl.Split('\n')
					.Select(l => l.Trim())
					.Where(l => l.StartsWith("DETECTION ", StringComparison.OrdinalIgnoreCase))
					.Select(l => l.Substring("DETECTION ".Length).Trim())
					.FirstOrDefault();

				if (string.IsNullOrEmpty(detection))
				{
					return "2-1";
				}

				var concentrationPartStart = detection.IndexOf("-c", StringComparison.OrdinalIgnoreCase);
				if (concentrationPartStart > -1)
				{
					return detection.Substring(0, concentrationPartStart)
						.Trim();
				}

				return detection.Trim();
			}

			/// <summary>
			/// Turns "2-1,4-3" into the pairs used 2/reference 1 and used 4/reference 3. Entries
			/// that do not split into exactly two parts, such as "-2-1" or "3", are skipped
			/// silently, as are parts that fail to parse; an empty string yields no pairs.
			/// </summary>
			private static IEnumerable<Version2_1.Models.ReferenceFlowCellMapping> ParseDetection(string detection)
			{
				foreach (var mapping in detection.Split(','))
				{
					var flowCells = mapping.Split('-');
					if (flowCells.Length == 2)
					{
						var usedFlowCell = TryParseShort(flowCells[0]);
						var referenceFlowCell = TryParseShort(flowCells[1]);
						// Both sides must parse; after this check GetValueOrDefault returns the
						// parsed numbers, never a default.
						if (usedFlowCell != null && referenceFlowCell != null)
						{
							yield return new Version2_1.Models.ReferenceFlowCellMapping
							{
								UsedFlowCell = usedFlowCell.GetValueOrDefault(),
								ReferenceFlowCell = referenceFlowCell.GetValueOrDefault()
							};
						}
					}
				}
			}

			/// <summary>
			/// Returns null for text that is empty, not an integer or outside the short range, such
			/// as "40000".
			/// </summary>
			private static short? TryParseShort(string text)
			{
				// Integer style allows surrounding white space and a leading sign, so " 2 " parses
				// as 2.
				const NumberStyles numberStyle = NumberStyles.Integer;

				if (!short.TryParse(text, numberStyle, CultureInfo.InvariantCulture, out var value))
				{
					return null;
				}

				return value;
			}

			/// <summary>
			/// Each cycle gets fresh mapping objects rather than shared instances, so a run with 3
			/// cycles and 2 pairs adds 6 new objects. The cycles' ReferenceFlowCellMappings
			/// collections are expected to exist, since the Cycle map ignores that member.
			/// </summary>
			private static void AddReferenceFlowCellMappings(IEnumerable<Version2_1.Models.Cycle> newCycles, IReadOnlyCollection<Version2_1.Models.ReferenceFlowCellMapping> referenceFlowCellMappings)
			{
				foreach (var newCycle in newCycles)
				{
					foreach (var referenceFlowCellMapping in referenceFlowCellMappings)
					{
						newCycle.ReferenceFlowCellMappings.Add(new Version2_1.Models.ReferenceFlowCellMapping
						{
							UsedFlowCell = referenceFlowCellMapping.UsedFlowCell,
							ReferenceFlowCell = referenceFlowCellMapping.ReferenceFlowCell
						});
					}
				}
			}

			/// <summary>
			/// Runs after member mapping, so the checker sees the converted 2.1 template; the
			/// result replaces the collection with one entry per returned instrument type.
			/// </summary>
			private static void CreateSupportedInstrumentTypes(MethodTemplate sourceMethodTemplate, Version2_1.Models.MethodTemplate targetMethodTemplate)
			{
				targetMethodTemplate.SupportedInstrumentTypes = NumberOfTraysCompatibilityDataLayerChecker.GetSupportedInstrumentTypes(targetMethodTemplate)
					.Select(t => new Version2_1.Models.InstrumentTypeMethodTemplate { InstrumentType = t })
					.ToList();
			}

			/// <summary>
			/// Same as the template overload, but produces the per-version join entities from the
			/// mapped method template version.
			/// </summary>
			private static void CreateSupportedInstrumentTypes(MethodTemplateVersion sourceMethodTemplateVersion, Version2_1.Models.MethodTemplateVersion targetMethodTemplateVersion)
			{
				targetMethodTemplateVersion.SupportedInstrumentTypes = NumberOfTraysCompatibilityDataLayerChecker.GetSupportedInstrumentTypes(targetMethodTemplateVersion)
					.Select(t => new Version2_1.Models.InstrumentTypeMethodTemplateVersion { InstrumentType = t })
					.ToList();
			}
		}
	}
#pragma warning restore CS0618 // Restore warnings
}
