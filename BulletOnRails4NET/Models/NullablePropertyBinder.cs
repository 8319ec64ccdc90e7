/*
 * Binds a nullable property of underlying type T. Blank input becomes null, and anything else is
 * handed to the binder registered for T, whose violations are passed back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Reflection;
using System.Data.Linq.Mapping;

namespace BulletOnRails4NET.Models
{
	public class NullablePropertyBinder<T> : BasePropertyBinder where T : struct
	{
		#region << Convert >>
		public override List<RuleViolation> Convert(object prop_owner, PropertyInfo prop, ColumnAttribute ca, object prop_value_to_assign, bool save_value_to_prop)
		{
			List<RuleViolation> violations = new List<RuleViolation>();	
			// Blank input is never parsed and raises no violation.
			if (StringUtils.IsBlank(prop_value_to_assign))
			{
				if (save_value_to_prop)
					prop.SetValue(prop_owner, null, null);
			}
			else
			{
				// The same prop and owner are passed down, so the binder for T does its own
				// SetValue of the T result onto the nullable property.
				violations.AddRange(PropertyBinderRegister.GetInstance().GetPropertyBinder(typeof(T)).Convert(prop_owner, prop, ca, prop_value_to_assign, save_value_to_prop));
			}
			
			return violations;
		}
		#endregion
	}
}
