namespace UnitTest {
	/// <summary>
	/// The checks of the in-game unit tests; a failed check throws AssertFailedException. Null follows
	/// the engine's rule: a destroyed object is null.
	/// </summary>
	public static class Assert {

		public static void isEqual(object expected, object actual) {
			if (!object.Equals(expected, actual)) {
				throw new AssertFailedException(string.Format("expected <{0}> but was <{1}>", expected, actual));
			}
		}

		public static void isTrue(bool condition) {
			if (!condition) {
				throw new AssertFailedException("expected true");
			}
		}

		public static void isFalse(bool condition) {
			if (condition) {
				throw new AssertFailedException("expected false");
			}
		}

		public static void isNull(object value) {
			if (!is_null(value)) {
				throw new AssertFailedException(string.Format("expected null but was <{0}>", value));
			}
		}

		public static void isNotNull(object value) {
			if (is_null(value)) {
				throw new AssertFailedException("expected a value but was null");
			}
		}

		private static bool is_null(object value) {
			UnityEngine.Object engine_object = value as UnityEngine.Object;
			return value == null || (!ReferenceEquals(engine_object, null) && engine_object == null);
		}
	}
}
