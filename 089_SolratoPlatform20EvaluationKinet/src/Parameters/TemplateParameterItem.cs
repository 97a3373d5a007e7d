/*
 * Wraps one parameter entity and exposes its fields as properties, converting DAL enums to
 * business enums by member name; only FitPublic and StartValueExpression can be set. There are
 * three ways to get an entity. One constructor fills a fresh default entity with explicit values.
 * Another copies a template item's fields under a new name. A third wraps an existing entity
 * without copying it. AddTo, RemoveFrom, IndexIn and InsertInto give the wrapped entity to a
 * caller's list, which is how TemplateParameterCollection stores items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.BelbeZo;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
using ParameterFitDal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.ParameterFitDal;
using ParameterFormatDal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.ParameterFormat;
using ParameterInjectionDal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.ParameterInjection;
using MapParameterToDal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.MapParameterTo;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
	public class TemplateParameterItem
	{ 
		private TemplateParameterItemEntity Entity { get; set; }

		/// <summary>
		/// Fills every field, so a parameter built from it has no null strings. Fit defaults to
		/// FitLocal, MapTo to None and Injection to Always.
		/// </summary>
		public static TemplateParameterItemEntity CreateDefaultEntity()
		{
			return new TemplateParameterItemEntity
				{
					Name = "",
					Fit = ParameterFitDal.FitLocal,
					Positive = false,
					FitOptions = ParameterFitOptionsItem.CreateDefaultEntity(),
					MapTo = MapParameterToDal.None,
					StartValueExpression = "",
					Format = ParameterFormatDal.Unknown,
					Unit = "",
					Description = "",
					Injection = ParameterInjectionDal.Always,
					Visible = true,
					Displayed = false,
					ControllingOrder = false,
					ConnectedTo = "",
					TableDisplayed = false,
					CurveDisplayed = false,
				};
		}

		/// <summary>
		/// Starts from the defaults and then overwrites the given fields. MapTo, Description,
		/// ConnectedTo, ControllingOrder, TableDisplayed and CurveDisplayed keep their default
		/// values, and FitOptions is set again to a fresh default.
		/// </summary>
		public TemplateParameterItem(string parameterName, ParameterFit parameterFit, bool positive, string parameterStartValueExpression, ParameterFormat parameterFormat, string parameterUnit, ParameterInjection injection, bool visible, bool displayed)
		{
			Entity = CreateDefaultEntity();
			Entity.Name = parameterName;
			Entity.Fit = EnumConverter.MapByName<ParameterFitDal>(parameterFit);
			Entity.Positive = positive;
			Entity.FitOptions = ParameterFitOptionsItem.CreateDefaultEntity();
			Entity.StartValueExpression = parameterStartValueExpression;
			Entity.Format = EnumConverter.MapByName<ParameterFormatDal>(parameterFormat);
			Entity.Unit = parameterUnit;
			Entity.Injection = EnumConverter.MapByName<ParameterInjectionDal>(injection);
			Entity.Visible = visible;
			Entity.Displayed = displayed;
		}

		/// <summary>
		/// Same as the full constructor with visible fixed to true.
		/// </summary>
		public TemplateParameterItem(string parameterName, ParameterFit parameterFit, bool positive, string parameterStartValueExpression, ParameterFormat parameterFormat, string parameterUnit, ParameterInjection injection, bool displayed)
			: this(parameterName, parameterFit, positive, parameterStartValueExpression, parameterFormat, parameterUnit, injection, true, displayed)
		{
		}

		/// <summary>
		/// Builds a separate entity rather than sharing the template's entity. FitOptions is
		/// cloned, so editing the copy's options leaves the template's options unchanged.
		/// TableDisplayed is not copied and keeps the default false.
		/// </summary>
		public TemplateParameterItem(TemplateParameterItem template, string parameterName)
		{
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}

			Entity = CreateDefaultEntity();
			Entity.Name = parameterName;
			Entity.Fit = template.Entity.Fit;
			Entity.Positive = template.Entity.Positive;
			Entity.FitOptions = ParameterFitOptionsItem.CloneEntity(template.Entity.FitOptions);
			Entity.MapTo = template.Entity.MapTo;
			Entity.StartValueExpression = template.Entity.StartValueExpression;
			Entity.Format = template.Entity.Format;
			Entity.Unit = template.Entity.Unit;
			Entity.Description = template.Entity.Description;
			Entity.Injection = template.Entity.Injection;
			Entity.Visible = template.Visible;
			Entity.Displayed = template.Displayed;
			Entity.ConnectedTo = template.ConnectedTo;
			Entity.ControllingOrder = template.ControllingOrder;
			Entity.CurveDisplayed = template.CurveDisplayed;
		}

		/// <summary>
		/// Wraps the given entity without copying it, so setters on this item write into that same
		/// entity.
		/// </summary>
		public TemplateParameterItem(TemplateParameterItemEntity entity)
		{
			Entity = entity;
		}

		public string Name { get { return Entity.Name; } }
		/// <summary>
		/// A name of "ka" with unit "1/Ms" gives "ka (1/Ms)". A null, empty or whitespace-only unit
		/// returns the bare name.
		/// </summary>
		public string NameAndUnit
		{
			get
			{
				string name = Name;
				if (!string.IsNullOrWhiteSpace(Unit))
				{
					name += " (" + Unit + ")";
				}

				return name;
			}
		}
		
		public bool Positive { get { return Entity.Positive; } }
		internal ParameterFit Fit { get { return EnumConverter.MapByName<ParameterFit>(Entity.Fit); } }

		public ParameterFitPublic FitPublic
		{
			get
			{ 
				return EnumConverter.MapByName<ParameterFitPublic>(Entity.Fit);
			}
			set
			{
				Entity.Fit = EnumConverter.MapByName<ParameterFitDal>(value);
			}
		}
		
		internal string FitAsString { get { return ParameterFitTranslation.FitToString(EnumConverter.MapByName<ParameterFit>(Entity.Fit)); } }
		internal MapParameterTo MapTo { get { return EnumConverter.MapByName<MapParameterTo>(Entity.MapTo); } }
		public bool IsGlobal { get { return Entity.Fit == ParameterFitDal.FitGlobal; } }
		public bool IsLocal { get { return Entity.Fit == ParameterFitDal.FitLocal; } }
		public bool IsConstant { get { return Entity.Fit == ParameterFitDal.Fixed; } }
		/// <summary>
		/// True only when the fit is Fixed and FitModel.CheckExpressionNumeric accepts the start
		/// value expression.
		/// </summary>
		public bool IsConstantAndNumericStartValueExpression { get { return (IsConstant && FitModel.CheckExpressionNumeric(StartValueExpression)); } }
		internal bool IsPositive { get { return Entity.Positive; } }
		/// <summary>
		/// Each read returns a new wrapper around the same stored options.
		/// </summary>
		public ParameterFitOptionsItem FitOptions { get { return new ParameterFitOptionsItem(Entity.FitOptions); } }
		public string StartValueExpression { get { return Entity.StartValueExpression; } set { Entity.StartValueExpression = value; } }
		public string Unit { get { return Entity.Unit; } }
		public string Description { get { return Entity.Description; } }
		public ParameterInjection Injection { get { return EnumConverter.MapByName<ParameterInjection>(Entity.Injection); } }
		internal bool Visible { get { return Entity.Visible; } }
		public bool Displayed { get { return Entity.Displayed; } }
		public bool CurveDisplayed { get { return Entity.CurveDisplayed; } }
		public bool ControllingOrder { get { return Entity.ControllingOrder; } }
		public string ConnectedTo { get { return Entity.ConnectedTo; } }
		public bool TableDisplayed { get { return Entity.TableDisplayed; } }
		public ParameterFormat Format { get { return EnumConverter.MapByName<ParameterFormat>(Entity.Format); } }
		/// <summary>
		/// True only for the exact name "Drift", compared case-sensitively, when that parameter has
		/// exactly one fit option.
		/// </summary>
		public bool IsDriftWithSingleOption { get { return (string.Equals(Name, "Drift", StringComparison.Ordinal)) && (FitOptions.FitOptions.Count == 1); } }

		public void AddTo(ICollection<TemplateParameterItemEntity> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			collection.Add(Entity);
		}

		public void RemoveFrom(ICollection<TemplateParameterItemEntity> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			collection.Remove(Entity);
		}

		public int IndexIn(ICollection<TemplateParameterItemEntity> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			// ICollection has no index lookup, so the collection is copied to a list first. The
			// result is -1 when the entity is not in the collection.
			return collection.ToList().IndexOf(Entity);
		}

		public void InsertInto(int index, IList<TemplateParameterItemEntity> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			collection.Insert(index, Entity);
		}

		/// <summary>
		/// Goes through the copy constructor with the same name, so the clone gets its own entity
		/// and its own fit options.
		/// </summary>
		internal TemplateParameterItem Clone()
		{
			return new TemplateParameterItem(this, Entity.Name);
		}
    }
}
