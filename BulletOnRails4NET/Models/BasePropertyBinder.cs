using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Data.Linq.Mapping;

namespace BulletOnRails4NET.Models
{
	/// <summary>
	/// Assigns a submitted value to a model property. This base binder serves every type without a
	/// binder of its own (string, int, short, bool, ...): it converts through the type's converter,
	/// gives null for blank text in a column that can be null, and reports a violation naming the
	/// field when the text can't be converted.
	/// </summary>
	public class BasePropertyBinder
	{
		#region << Convert >>
		public virtual List<RuleViolation> Convert(object prop_owner, PropertyInfo prop, ColumnAttribute ca, object prop_value_to_assign, bool save_value_to_prop)
		{
			List<RuleViolation> violations = new List<RuleViolation>();
			object converted_value;
			if (prop.PropertyType == typeof(string))
			{
				converted_value = StringUtils.IsBlank(prop_value_to_assign) && (ca == null || ca.CanBeNull) ? null : prop_value_to_assign.ToString();
			}
			else
			{
				try
				{
					converted_value = TypeDescriptor.GetConverter(prop.PropertyType).ConvertFromString(prop_value_to_assign.ToString());
				}
				catch (Exception)
				{
					violations.Add(RuleViolation.CreateIncorrectFormatViolation(prop.Name, prop_value_to_assign.ToString()));
					return violations;
				}
			}
			if (save_value_to_prop)
				prop.SetValue(prop_owner, converted_value, null);
			return violations;
		}
		#endregion
	}
}
