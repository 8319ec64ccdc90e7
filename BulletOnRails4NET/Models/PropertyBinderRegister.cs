using System;
using System.Collections.Generic;

namespace BulletOnRails4NET.Models
{
	/// <summary>
	/// Hands out the binder for each property type: the registered ones, NullablePropertyBinder
	/// for Nullable types, and the base binder for every other type.
	/// </summary>
	public class PropertyBinderRegister
	{
		private static PropertyBinderRegister _main_instance = null;

		private Dictionary<Type, BasePropertyBinder> _binders;

		public PropertyBinderRegister()
		{
			_binders = new Dictionary<Type, BasePropertyBinder>();
			_binders.Add(typeof(DateTime), new DateTimePropertyBinder());
			_binders.Add(typeof(decimal), new DecimalPropertyBinder());
			_binders.Add(typeof(double), new DoublePropertyBinder());
		}

		public BasePropertyBinder GetPropertyBinder(Type type)
		{
			if (_binders.ContainsKey(type))
				return _binders[type];
			Type nullable_of = Nullable.GetUnderlyingType(type);
			if (nullable_of != null)
				return (BasePropertyBinder)Activator.CreateInstance(typeof(NullablePropertyBinder<>).MakeGenericType(nullable_of));
			return new BasePropertyBinder();
		}

		public static PropertyBinderRegister GetInstance()
		{
			if (_main_instance == null) _main_instance = new PropertyBinderRegister();
			return _main_instance;
		}
	}
}
