/*
 * Runs checks on Utility.validity_check_array and Utility.validity_check_enum_array, and logs an
 * error with the check's number whenever a result differs from the expected one. Because run
 * carries Conditional("UNITY_EDITOR"), calls to it are compiled out unless that symbol is defined.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public static class UtilityUnitTest
{
    enum UnitTestEnum
    {
        /// <summary>
        /// Arrays that contain Invalid are expected to fail the enum check, and the same values
        /// without it are expected to pass.
        /// </summary>
        Invalid = 0,
        First,
        Second,
        Third,
    };

    [Conditional("UNITY_EDITOR")]
    public static void run()
    {
        int unit_test_number = 0;
        int[] int_array = null;

        // The counter is raised before each check, so the number in a log message is the check's
        // position in order; inserting a check renumbers every later one.
        unit_test_number++;
        // A null array is expected to fail.
        if (Utility.validity_check_array(int_array, 0, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }

        // Taken together, the integer cases expect an array to pass only when every element is at
        // least the given value. This array therefore fails for 0 and int.MaxValue and passes only
        // for int.MinValue.
        int_array = new int[] { int.MinValue, -100, -5, -1, 0, 1, 5, 100, int.MaxValue };
        unit_test_number++;
        if (Utility.validity_check_array(int_array, 0, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        unit_test_number++;
        if (Utility.validity_check_array(int_array, int.MaxValue, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        unit_test_number++;
        if (!Utility.validity_check_array(int_array, int.MinValue, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }

        int_array = new int[] { -100, -5, -1, 0, 1, 5, 100, int.MaxValue };
        unit_test_number++;
        if (!Utility.validity_check_array(int_array, int.MinValue, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        unit_test_number++;
        // -101 and -100 both pass because the smallest element is -100, so the bound is inclusive;
        // 0 fails because -100, -5 and -1 are below it.
        if (!Utility.validity_check_array(int_array, -101, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        unit_test_number++;
        if (!Utility.validity_check_array(int_array, -100, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        unit_test_number++;
        if (Utility.validity_check_array(int_array, 0, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }

        GameObject[] game_object_array = null;
        unit_test_number++;
        if (Utility.validity_check_array(game_object_array, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        // Three non-null objects pass; the next array fails because it has a null entry in the
        // middle.
        game_object_array = new GameObject[] { new GameObject(), new GameObject(), new GameObject()};
        unit_test_number++;
        if (!Utility.validity_check_array(game_object_array, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        foreach(GameObject game_object in game_object_array)
        {
            GameObject.Destroy(game_object);
        }

        game_object_array = new GameObject[] { new GameObject(), null, new GameObject() };
        unit_test_number++;
        if (Utility.validity_check_array(game_object_array, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        foreach (GameObject game_object in game_object_array)
        {
            GameObject.Destroy(game_object);
        }

        UnitTestEnum[] enum_array = null;
        unit_test_number++;
        if (Utility.validity_check_enum_array(enum_array, UnitTestEnum.Invalid, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        enum_array = new UnitTestEnum[] { UnitTestEnum.Invalid, UnitTestEnum.First, UnitTestEnum.Second, UnitTestEnum.Third };
        unit_test_number++;
        if (Utility.validity_check_enum_array(enum_array, UnitTestEnum.Invalid, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
        enum_array = new UnitTestEnum[] { UnitTestEnum.First, UnitTestEnum.Second, UnitTestEnum.Third  };
        unit_test_number++;
        if (!Utility.validity_check_enum_array(enum_array, UnitTestEnum.Invalid, null, false))
        {
            Debug.LogError("Failed Unit Test " + unit_test_number);
        }
    }
}
