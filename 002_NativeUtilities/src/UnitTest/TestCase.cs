namespace UnitTest {
	/// <summary>
	/// A suite of in-game unit tests: class_setup, then each test method between setup and shutdown,
	/// then class_shutdown, with the waits the suite asks for after the class setup and shutdown.
	/// </summary>
	public abstract class TestCase {

		public virtual float PostClassSetupWaitSeconds { get { return 0f; } }

		public virtual float PostClassShutdownWaitSeconds { get { return 0f; } }

		public virtual void class_setup() {
		}

		public virtual void class_shutdown() {
		}

		public virtual void setup() {
		}

		public virtual void shutdown() {
		}
	}
}
