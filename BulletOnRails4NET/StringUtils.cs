using System;
using System.Text.RegularExpressions;

namespace BulletOnRails4NET
{
	public static class StringUtils
	{
		/// <summary>
		/// True for null, an empty text or a text of white space only.
		/// </summary>
		public static bool IsBlank(object value)
		{
			return value == null || string.IsNullOrWhiteSpace(value.ToString());
		}

		/// <summary>
		/// Turns a property name into a label: "ParentPageID" becomes "Parent Page ID".
		/// </summary>
		public static string HumanizeString(string name)
		{
			return Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
		}
	}
}
