using System;

namespace UnitTest {
	/// <summary>
	/// Marks a test method of a TestCase; the runner calls them in declaration order.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class UnitTestMethodAttribute : Attribute {
	}
}
