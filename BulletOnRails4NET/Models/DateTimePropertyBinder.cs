/*
 * Parses the incoming value's string form as a DateTime and, when asked, writes it into the
 * property through reflection. If the text does not parse, it returns one date-format violation
 * with the property name and the rejected text, so an empty list means success.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Reflection;
using System.Data.Linq.Mapping;

namespace BulletOnRails4NET.Models
{
	public class DateTimePropertyBinder : BasePropertyBinder
	{	
		#region << Convert >>
		public override List<RuleViolation> Convert(object prop_owner, PropertyInfo prop, ColumnAttribute ca, object prop_value_to_assign, bool save_value_to_prop)
		{
			List<RuleViolation> violations = new List<RuleViolation>();
			DateTime datetime_obj;
			if (DateTime.TryParse(prop_value_to_assign.ToString(), out datetime_obj))
			{
				// With save_value_to_prop false the value is only checked, so the owner object
				// stays unchanged.
				if (save_value_to_prop)
					prop.SetValue(prop_owner, datetime_obj, null);
			}
			else
			{
				violations.Add(RuleViolation.CreateIncorrectDateFormatViolation(prop.Name, prop_value_to_assign.ToString()));
			}
			return violations;
		}
		#endregion
	}
}
