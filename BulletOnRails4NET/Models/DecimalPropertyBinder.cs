/*
 * Checks that a value's string form parses as a decimal and, when saving is requested, assigns the
 * parsed number to the property through reflection. Otherwise it returns a single number-format
 * violation naming the property and the rejected text.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Reflection;
using System.Data.Linq.Mapping;

namespace BulletOnRails4NET.Models
{
	public class DecimalPropertyBinder : BasePropertyBinder
	{	
		#region << Convert >>
		public override List<RuleViolation> Convert(object prop_owner, PropertyInfo prop, ColumnAttribute ca, object prop_value_to_assign, bool save_value_to_prop)
		{
			List<RuleViolation> violations = new List<RuleViolation>();
			// The zero start value is overwritten by TryParse whether or not parsing succeeds.
			Decimal decimal_obj = 0;
			if (Decimal.TryParse(prop_value_to_assign.ToString(), out decimal_obj))
			{
				if (save_value_to_prop)
					prop.SetValue(prop_owner, decimal_obj, null);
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
