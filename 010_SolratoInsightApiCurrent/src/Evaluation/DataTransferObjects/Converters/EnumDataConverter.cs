/*
 * Converts enum values to EnumData, holding type and value names, and back. Every path looks the
 * type name up among the enum types that ReflectionSupport reports, so an enum missing from that
 * set throws InvalidOperationException. Converting back resolves the Type, then invokes ParseEnum
 * through reflection and casts the result.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	public static class EnumDataConverter
	{
		public static EnumData ToEnumData<TEnum>(this TEnum enumValue)
		{
			if (ReferenceEquals(null, enumValue))
			{
				throw new ArgumentNullException(nameof(enumValue));
			}
			if (!enumValue.GetType().IsEnum)
			{
				throw new ArgumentException("The the argument is not of Enum type.", nameof(enumValue));
			}
			// Stores only the simple type name, so DashStyles.Solid becomes EnumType DashStyles
			// and Value Solid.
			var enumData = new EnumData
			{
				EnumType = enumValue.GetType().Name,
				Value = enumValue.ToString()
			};
			ValidateThatTheEnumTypeExistsInTheDataTransferObjects(enumData);
			return enumData;
		}

		public static TEnum ToEnum<TEnum>(EnumData enumData)
		{
			ValidateThatTheEnumTypeExistsInTheDataTransferObjects(enumData);
			return ToEnum<TEnum>(ToEnumBase(enumData));
		}


		public static Enum ToEnumBase(EnumData enumData)
		{
			var type = ValidateThatTheEnumTypeExistsInTheDataTransferObjects(enumData);
			// Finds ParseEnum by name, so renaming it, making it non-public or adding an overload
			// breaks this call; Enum.Parse throws ArgumentException when Value names no member.
			return (Enum)typeof(EnumDataConverter).GetMethod("ParseEnum").MakeGenericMethod(type).Invoke(null, new object[] { enumData.Value });
		}

		public static TEnum ToEnum<TEnum>(Enum enumBase)
		{
			// Unboxes through object, so a TEnum other than the parsed enum's type throws
			// InvalidCastException.
			return (TEnum)(object)enumBase;
		}

		public static TEnum ParseEnum<TEnum>(string enumValueAsString)
		{
			return (TEnum)Enum.Parse(typeof(TEnum), enumValueAsString);
		}

		static Type ValidateThatTheEnumTypeExistsInTheDataTransferObjects(EnumData enumData)
		{
			// Matches on Name only; if two reported types share a name, SingleOrDefault throws
			// InvalidOperationException.
			Type type = ReflectionSupport.GetDataTransferObjectEnumTypes().SingleOrDefault(t => t.Name == enumData.EnumType);
			if (type == null)
			{
				throw new InvalidOperationException($"The enum type {enumData.EnumType} could not be found in the data transfer object assembly.");
			}
			return type;
		}
	}
}
