using System;
using System.Reflection;

namespace UnitTest {
	/// <summary>
	/// Whether a handler is subscribed to an event or delegate field, found by name on the owner type
	/// (a static field when the owner instance is null).
	/// </summary>
	public static class CheckEventSubscriber {

		public static bool IsSubscribed<TOwner, TDelegate>(string field_name, TDelegate handler, TOwner owner) where TDelegate : class {
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | (owner == null ? BindingFlags.Static : BindingFlags.Instance);
			for (Type type = typeof(TOwner); type != null; type = type.BaseType) {
				FieldInfo field = type.GetField(field_name, flags);
				if (field == null) {
					continue;
				}
				Delegate current = field.GetValue(owner) as Delegate;
				if (current == null) {
					return false;
				}
				return Array.IndexOf(current.GetInvocationList(), handler as Delegate) >= 0;
			}
			return false;
		}
	}
}
