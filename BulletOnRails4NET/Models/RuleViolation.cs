/*
 * Carries one broken rule from the binders and the model's own checks up to the controller, which
 * joins the messages into its status text or sends the violations as JSON. The factories build
 * each message from the humanized property name, so ParentPageID with "x" reads "Parent Page ID:
 * 'x' is not a date."
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BulletOnRails4NET.Models
{
	/// <summary>
	/// A broken rule of a model: the message a user reads and the property it is about.
	/// </summary>
	public class RuleViolation
	{
		public string ErrorMessage { get; private set; }
		public string PropertyName { get; private set; }

		public RuleViolation(string error_message, string property_name)
		{
			ErrorMessage = error_message;
			PropertyName = property_name;
		}

		/// <summary>
		/// The violations' messages as one text.
		/// </summary>
		public static string JoinMessages(IEnumerable<RuleViolation> violations)
		{
			// The messages are separated by single spaces, and each factory message ends in a full
			// stop, so the result reads as sentences; an empty list gives an empty string.
			return string.Join(" ", violations.Select(v => v.ErrorMessage).ToArray());
		}

		public static RuleViolation CreateIncorrectDateFormatViolation(string property_name, string value)
		{
			return new RuleViolation(StringUtils.HumanizeString(property_name) + ": '" + value + "' is not a date.", property_name);
		}

		public static RuleViolation CreateIncorrectNumberFormatViolation(string property_name, string value)
		{
			return new RuleViolation(StringUtils.HumanizeString(property_name) + ": '" + value + "' is not a number.", property_name);
		}

		public static RuleViolation CreateIncorrectFormatViolation(string property_name, string value)
		{
			return new RuleViolation(StringUtils.HumanizeString(property_name) + ": '" + value + "' is not a valid value.", property_name);
		}

		public static RuleViolation CreateRequiredViolation(string property_name)
		{
			return new RuleViolation(StringUtils.HumanizeString(property_name) + " is required.", property_name);
		}
	}
}
