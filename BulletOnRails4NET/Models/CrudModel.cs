using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data.Linq.Mapping;

namespace BulletOnRails4NET.Models
{
	/// <summary>
	/// Base of the entities that the scaffold edits.
	/// </summary>
	public abstract class CrudModel
	{
		public abstract int GetId();

		public abstract string GetAsLabel();

		/// <summary>
		/// One violation for each mapped column that can't be null and holds null.
		/// </summary>
		public List<RuleViolation> GetRuleViolations()
		{
			List<RuleViolation> violations = new List<RuleViolation>();
			foreach (PropertyInfo prop in GetType().GetProperties())
			{
				ColumnAttribute ca = (ColumnAttribute)Attribute.GetCustomAttribute(prop, typeof(ColumnAttribute));
				if (ca != null && !ca.CanBeNull && prop.GetValue(this, null) == null)
					violations.Add(RuleViolation.CreateRequiredViolation(prop.Name));
			}
			return violations;
		}

		/// <summary>
		/// Called from the entities' OnValidate on SubmitChanges: refuses the save with the
		/// violations' messages, so a user reads which field is missing rather than a database error.
		/// </summary>
		public void ValidateBeforeSave()
		{
			List<RuleViolation> violations = GetRuleViolations();
			if (violations.Count > 0)
				throw new ApplicationException(RuleViolation.JoinMessages(violations));
		}
	}
}
