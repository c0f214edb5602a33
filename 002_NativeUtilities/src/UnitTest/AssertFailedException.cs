using System;

namespace UnitTest {
	/// <summary>
	/// Thrown by a failed Assert; the runner counts the test as failed.
	/// </summary>
	public class AssertFailedException : Exception {
		public AssertFailedException(string message) : base(message) {
		}
	}
}
