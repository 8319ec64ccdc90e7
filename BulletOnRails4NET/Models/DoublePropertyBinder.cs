/*
 * Same flow as the decimal binder, but for double properties: parse the string form, optionally
 * assign it by reflection, or report one number-format violation.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Reflection;
using System.Data.Linq.Mapping;

namespace BulletOnRails4NET.Models
{
	public class DoublePropertyBinder : BasePropertyBinder
	{	
		#region << Convert >>
		public override List<RuleViolation> Convert(object prop_owner, PropertyInfo prop, ColumnAttribute ca, object prop_value_to_assign, bool save_value_to_prop)
		{
			List<RuleViolation> violations = new List<RuleViolation>();
			Double double_obj;
			// Double parsing also accepts exponent notation that the decimal binder's parse
			// rejects, so "1e3" is stored as 1000.
			if (Double.TryParse(prop_value_to_assign.ToString(), out double_obj))
			{
				if (save_value_to_prop)
					prop.SetValue(prop_owner, double_obj, null);
			}
			else
			{
				violations.Add(RuleViolation.CreateIncorrectNumberFormatViolation(prop.Name, prop_value_to_assign.ToString()));
			}
			return violations;
		}
		#endregion
	}
}
