using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnitTest {
	/// <summary>
	/// Runs the in-game unit tests: every TestCase found in the loaded assemblies, each test method in
	/// declaration order with its phases and waits on the game clock; and the older static suites,
	/// which report a failure by logging an error. Ends with the line "N passed, N failed".
	/// </summary>
	public class TestRunner {

		public int Passed { get; private set; }

		public int Failed { get; private set; }

		/// <summary>
		/// Calls the suite's static run method (also when calls to it are compiled out); it passes when
		/// it logs no error.
		/// </summary>
		public void run_static_suite(Type suite) {
			int errors = 0;
			// Every error, exception or assert logged while the suite runs counts, whatever code
			// logs it.
			Application.LogCallback count_errors = (condition, stack_trace, type) => {
				if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) {
					errors++;
				}
			};
			Application.logMessageReceived += count_errors;
			try {
				suite.GetMethod("run", BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
			}
			catch (TargetInvocationException e) {
				// This is logged before the handler is removed, so an exception thrown by run also
				// fails the suite.
				Debug.LogException(e.InnerException);
			}
			finally {
				Application.logMessageReceived -= count_errors;
			}
			record(suite.Name + ".run", errors == 0, errors + " error(s) logged");
		}

		public static List<Type> find_test_cases() {
			List<Type> found = new List<Type>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try {
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e) {
					// An assembly that loads only in part still gives the types that did load.
					types = e.Types.Where(t => t != null).ToArray();
				}
				found.AddRange(types.Where(t => typeof(TestCase).IsAssignableFrom(t) && !t.IsAbstract));
			}
			// Sorted by full name so the run order does not depend on assembly load order.
			found.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));
			return found;
		}

		public IEnumerator run_test_cases() {
			foreach (Type type in find_test_cases()) {
				yield return run_test_case(type);
			}
		}

		public IEnumerator run_test_case(Type type) {
			TestCase suite = (TestCase)System.Activator.CreateInstance(type);
			List<MethodInfo> tests = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.GetCustomAttribute<UnitTestMethodAttribute>() != null)
				.OrderBy(m => m.MetadataToken).ToList();
			string error = call(() => suite.class_setup());
			if (error != null) {
				record(type.Name + ".class_setup", false, error);
				// A failed class_setup skips every test and class_shutdown.
				yield break;
			}
			if (suite.PostClassSetupWaitSeconds > 0f) {
				yield return new WaitForSeconds(suite.PostClassSetupWaitSeconds);
			}
			foreach (MethodInfo test in tests) {
				object result = null;
				// A failing setup skips the test method, but shutdown still runs.
				error = call(() => suite.setup()) ?? call(() => result = test.Invoke(suite, null));
				TestCasePhase phase = result as TestCasePhase;
				while (error == null && phase != null) {
					if (phase.WaitSeconds > 0f) {
						yield return new WaitForSeconds(phase.WaitSeconds);
					}
					// A phase with no next method ends the test after its wait.
					if (phase.NextMethodName == null) {
						break;
					}
					MethodInfo next = type.GetMethod(phase.NextMethodName, BindingFlags.Public | BindingFlags.Instance);
					// A phase naming a method that is not public on the type fails the test.
					error = next == null ? "no phase method " + phase.NextMethodName : call(() => result = next.Invoke(suite, null));
					phase = result as TestCasePhase;
				}
				string shutdown_error = call(() => suite.shutdown());
				// A test error is reported ahead of a shutdown error.
				record(type.Name + "." + test.Name, error == null && shutdown_error == null, error ?? shutdown_error);
			}
			error = call(() => suite.class_shutdown());
			if (error != null) {
				record(type.Name + ".class_shutdown", false, error);
			}
			if (suite.PostClassShutdownWaitSeconds > 0f) {
				yield return new WaitForSeconds(suite.PostClassShutdownWaitSeconds);
			}
		}

		public void report() {
			Debug.Log(string.Format("{0} passed, {1} failed", Passed, Failed));
		}

		private static string call(Action action) {
			try {
				action();
				return null;
			}
			catch (Exception e) {
				// Invoke wraps what the test throws, so the inner exception supplies the message.
				Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				return cause.GetType().Name + ": " + cause.Message;
			}
		}

		private void record(string name, bool passed, string error) {
			if (passed) {
				Passed++;
			}
			else {
				Failed++;
				Debug.LogError("UnitTest failed: " + name + ": " + error);
			}
		}
	}
}
