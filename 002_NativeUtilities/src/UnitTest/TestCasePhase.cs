namespace UnitTest {
	/// <summary>
	/// Returned by a test that goes on later: after wait_seconds on the game clock, the runner calls the
	/// public method next_method_name of the same suite (none: the test ends after the wait).
	/// </summary>
	public class TestCasePhase {

		public TestCasePhase(string next_method_name, float wait_seconds) {
			NextMethodName = next_method_name;
			WaitSeconds = wait_seconds;
		}

		public string NextMethodName { get; private set; }

		public float WaitSeconds { get; private set; }
	}
}
