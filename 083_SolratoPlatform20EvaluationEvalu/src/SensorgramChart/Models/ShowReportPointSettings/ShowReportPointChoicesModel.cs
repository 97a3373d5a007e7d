/*
 * Holds the list of report-point choice entities and answers whether markers or labels are shown,
 * using the first entity marked selected. ReportPointModels builds fresh wrapper objects on every
 * read, so a change made through a wrapper lands on the shared entity, not on the wrapper.
 * CreateDefaultEntity returns three choices, none of them selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings {
	public class ShowReportPointChoicesModel {
		ShowReportPointChoicesEntity Entity { get; set; }

		public ShowReportPointChoicesModel( ShowReportPointChoicesEntity entity ) {
			Entity = entity;
		}

		/// <summary>
		/// Because no default choice is selected, IsReportPointsShown and IsReportPointLabelShown
		/// throw on this entity until a choice is selected, for example by the template applier.
		/// </summary>
		public static ShowReportPointChoicesEntity CreateDefaultEntity() {
			return new ShowReportPointChoicesEntity {
				ReportPointChoiceEntities = new System.Collections.Generic.List<ShowReportPointChoiceEntity> {
					ShowNoReportPointsChoiceModel.CreateDefaultEntity(),
					ShowReportPointMarkersChoiceModel.CreateDefaultEntity(),
					ShowReportPointMarkersAndLabelsChoiceModel.CreateDefaultEntity()
				}
			};
		}

		private ShowReportPointChoiceEntity SelectedModel() {
			// First() returns the earliest selected entity, so any later selected ones are
			// ignored; with none selected it throws InvalidOperationException.
			return Entity.ReportPointChoiceEntities.First( e => e.IsSelected );
		}

		public ReadOnlyCollection<ShowReportPointChoiceModelBase> ReportPointModels {
			get { return ( from e in Entity.ReportPointChoiceEntities select CreateReportPointModel( e ) ).ToList().AsReadOnly(); }
		}

		private ShowReportPointChoiceModelBase CreateReportPointModel( ShowReportPointChoiceEntity entity ) {
			switch ( entity.ShowReportPointChoiceType ) {
				case ShowReportPointChoiceType.ShowNoReportPoints:
					return new ShowNoReportPointsChoiceModel( entity );
				case ShowReportPointChoiceType.ShowReportPointMarkers:
					return new ShowReportPointMarkersChoiceModel( entity );
				case ShowReportPointChoiceType.ShowReportPointMarkersAndLabels:
					return new ShowReportPointMarkersAndLabelsChoiceModel( entity );
				default:
					// A choice type outside the three known values makes the whole
					// ReportPointModels read throw.
					throw new ArgumentOutOfRangeException( "entity" );
			}
		}

		public bool IsReportPointsShown {
			// Markers count as shown both for the markers choice and for the markers-and-labels
			// choice.
			get { return SelectedModel().ShowReportPointChoiceType != ShowReportPointChoiceType.ShowNoReportPoints; }
		}

		public bool IsReportPointLabelShown {
			get { return SelectedModel().ShowReportPointChoiceType == ShowReportPointChoiceType.ShowReportPointMarkersAndLabels; }
		}

		/// <summary>
		/// The texts for the two marker choices match the DisplayNameConstant values held by their
		/// choice classes.
		/// </summary>
		public static string DisplayName( ShowReportPointChoiceType showReportPointChoiceType ) {
			switch ( showReportPointChoiceType ) {
				case ShowReportPointChoiceType.ShowNoReportPoints:
					return "No report points shown";
				case ShowReportPointChoiceType.ShowReportPointMarkers:
					return "Show markers";
				case ShowReportPointChoiceType.ShowReportPointMarkersAndLabels:
					return "Show markers and labels";
				default:
					throw new ArgumentException( "Type not available.", "showReportPointChoiceType" );
			}
		}
	}
}
