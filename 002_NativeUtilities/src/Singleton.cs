using System;

/// <summary>
/// A plain (non-component) manager reached through a static Instance, created on first use.
/// </summary>
public class Singleton<T> where T : class {

	private static T s_instance = null;

	public static T Instance {
		get {
			if (s_instance == null) {
				s_instance = (T)System.Activator.CreateInstance(typeof(T), true);
			}
			return s_instance;
		}
		set {
			s_instance = value;
		}
	}
}
