/*
 * A scene component whose Awake publishes its serialized ResourceID through the static
 * TestResourceID, then starts a coroutine that runs the static suites, waits for the queued test
 * cases and reports the results.
 */
using System.Collections;
using UnityEngine;

public class UnitTestRunner : MonoBehaviour
{
    [SerializeField]
    public ResourceID m_empty_valid_test_resource;

    private static ResourceID s_test_resource_id = null;

    public static ResourceID TestResourceID { get { return s_test_resource_id; } }

    void Awake()
    {
        s_test_resource_id = m_empty_valid_test_resource;
        StartCoroutine(run_unit_tests());
    }

    private IEnumerator run_unit_tests()
    {
        UnitTest.TestRunner runner = new UnitTest.TestRunner();
        runner.run_static_suite(typeof(ConfigUnitTest));
        runner.run_static_suite(typeof(UtilityUnitTest));
        yield return runner.run_test_cases();
        runner.report();
    }
}
