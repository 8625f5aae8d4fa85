using System;
using System.Reflection;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// Reads the fields that the program's classes keep to themselves.
	/// </summary>
	internal static class Private
	{
		/// <summary>
		/// The field aName of aObject, declared by its class or a base class, whatever its access.
		/// </summary>
		public static T Field<T>(object aObject, string aName)
		{
			for (Type type = aObject.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (field != null)
					return (T)field.GetValue(aObject);
			}
			throw new MissingFieldException(aName);
		}
	}
}
