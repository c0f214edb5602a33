/*
 * Exercises the JSON extension methods against fixed sample data: to_json on arrays, lists,
 * Hashtables and dictionaries, the list_from_json, array_list_from_json, dictionary_from_json and
 * hash_table_from_json parsers, and is_numeric_type. The static constructor builds three shared
 * samples once: a nine-value array, plus an ArrayList and a Hashtable that both embed that same
 * array. Most tests serialize a sample and compare the text character by character with a
 * constant. Round-trip tests then parse that JSON into two different container types, reserialize
 * both and require the two outputs to match, so they check that the parsers agree with each other
 * rather than with the constant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using UnitTest;

public class JSONUtility_UnitTest  : UnitTest.TestCase
{
	/// <summary>
	/// Every expected string contains 3.14159265359, so this literal is the text the serializer
	/// must reproduce; changing it means editing every expected constant below.
	/// </summary>
	private const double PI = 3.14159265359;

	private const string m_null_value_json 			   = "null";
	/// <summary>
	/// Serialized form of m_array_of_values: elements joined by a comma and a space, strings
	/// quoted, null and booleans as bare words, ulong.MaxValue and long.MinValue written out in
	/// full, and float.MaxValue and float.MinValue as 3.402823E+38 and -3.402823E+38.
	/// </summary>
	private const string m_expected_array_of_values_json = "[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]";
	/// <summary>
	/// Same text as the previous constant; test_ilist_to_json uses it to require that an object[]
	/// and a List&lt;object&gt; holding the same items serialize identically.
	/// </summary>
	private const string m_expected_array_of_values_as_list_json = "[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]";
	/// <summary>
	/// Expected output for m_arraylist_of_values, which holds the sample array at indices 0 and 6,
	/// so the array's full text appears twice.
	/// </summary>
	private const string m_expected_arraylist_of_values_json 				 = "[[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"a string\", null, true, 1234567890, 3.14159265359, [\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]";
	/// <summary>
	/// Expected output for m_hashtable_of_values; the value for Nested 6 is the full sample array.
	/// </summary>
	private const string m_expected_hashtable_of_values_json 				 = "{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}";
	private const string m_expected_list_with_arraylist_and_hashtable_json   = "[[[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"a string\", null, true, 1234567890, 3.14159265359, [\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], {\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}]";
	private const string m_expected_hashtable_with_nested_containers_json 	 = "{\"Key 1\":\"Value One\", \"Key 2\":null, \"Key 3\":true, \"Key 4\":1234567890, \"Key 5\":3.14159265359, \"Key 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"Key 7\":{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}}";
	private const string m_expected_dictionary_with_nested_containers_json 	 = "{\"Key 1\":\"Value One\", \"Key 2\":null, \"Key 3\":true, \"Key 4\":1234567890, \"Key 5\":3.14159265359, \"Key 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"Key 7\":{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}}";
	/// <summary>
	/// Identical to the dictionary constant although the SortedDictionary test inserts Key 7 first
	/// and Key 1 last, because SortedDictionary enumerates in ascending key order.
	/// </summary>
	private const string m_expected_sorted_dictionary_with_nested_containers_json 	 = "{\"Key 1\":\"Value One\", \"Key 2\":null, \"Key 3\":true, \"Key 4\":1234567890, \"Key 5\":3.14159265359, \"Key 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"Key 7\":{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}}";
	/// <summary>
	/// Integer keys are written as quoted strings, so key 1 becomes "1", since JSON object keys are
	/// strings.
	/// </summary>
	private const string m_expected_dictionary_with_int_keys_json 			 = "{\"1\":\"Value One\", \"2\":null, \"3\":true, \"4\":1234567890, \"5\":3.14159265359, \"6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"7\":{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}}";

	/// <summary>
	/// Shared by several tests and never mutated by them; every expected constant depends on their
	/// exact contents.
	/// </summary>
	static object[] 		  m_array_of_values;
	static ArrayList 		  m_arraylist_of_values;
	static Hashtable 		  m_hashtable_of_values;

	static JSONUtility_UnitTest()
	{
		// The nine values cover string, null, bool, int, double and the extremes of ulong, long
		// and float; this order fixes the indices checked in test_values_recovered_from_json.
		m_array_of_values = new object[9] { "Nested Array", null, false, 1234567890, PI, ulong.MaxValue, long.MinValue, float.MaxValue, float.MinValue };

		// Eleven items: the same array instance at indices 0 and 6, with scalars and numeric
		// extremes between and after them.
		m_arraylist_of_values = new ArrayList()
		{
			m_array_of_values,
			"a string",
			null,
			true,
			1234567890,
			PI,
			m_array_of_values,
			ulong.MaxValue,
			long.MinValue,
			float.MaxValue,
			float.MinValue
		};

		// Hashtable.Add throws on a duplicate key, so each Nested key must stay unique.
		Hashtable test_hashtable = new Hashtable();
		test_hashtable.Add( "Nested 1", "Nested Object" );
		test_hashtable.Add( "Nested 2", null );
		test_hashtable.Add( "Nested 3", true );
		test_hashtable.Add( "Nested 4", 1234567890 );
		test_hashtable.Add( "Nested 5", PI );
		test_hashtable.Add( "Nested 6", m_array_of_values );
		m_hashtable_of_values = test_hashtable;
	}

	public JSONUtility_UnitTest()
	{

	}
		
	[UnitTestMethod]
	public void test_is_json()
	{
		// Pins the whole serialized text, so any change in separators or number formatting inside
		// to_json fails here.
		string values_json = m_array_of_values.to_json();
		Assert.isEqual( values_json, m_expected_array_of_values_json );
	}

	[UnitTestMethod]
	public void test_values_recovered_from_json()
	{
		string values_json = m_array_of_values.to_json();
		// Parsed numbers need not come back as the same CLR types, so the checks below convert
		// before comparing.
		List<object> values_list = values_json.list_from_json();
		Assert.isTrue( values_list != null );

		object[] values_array = values_list.ToArray();
		Assert.isTrue( m_array_of_values[0].Equals( values_array[0] ) );
		Assert.isTrue( object.Equals( m_array_of_values[1], values_array[1] ) );
		Assert.isTrue( m_array_of_values[2].Equals( values_array[2] ) );
		// Converted to int first, so 1234567890 matches whether the parser returned it as int,
		// long or double.
		Assert.isTrue( m_array_of_values[3].Equals( Convert.ToInt32( values_array[3] ) ) );
		// Compared as float, so a parsed PI that differs from the original double only beyond
		// single precision still passes.
		Assert.isTrue( Convert.ToSingle( m_array_of_values[4] ).Equals( Convert.ToSingle( values_array[4] ) ) );
		// Compared as double: ulong.MaxValue becomes about 1.8446744073709552E+19 on both sides,
		// so this checks magnitude rather than every digit.
		Assert.isTrue( Convert.ToDouble( m_array_of_values[5] ).Equals( Convert.ToDouble( values_array[5] ) ) );
		Assert.isTrue( Convert.ToDouble( m_array_of_values[6] ).Equals( Convert.ToDouble( values_array[6] ) ) );
	}

	[UnitTestMethod]
	public void test_null_value_json()
	{
		object[] null_object_array = null;
		// The extension method is still dispatched on a null array reference, and its result must
		// be the JSON literal null.
		string expected_value_json = null_object_array.to_json();
		Assert.isEqual( expected_value_json, m_null_value_json );
	}

	[UnitTestMethod]
	public void test_for_numeric_type()
	{
		// Each built-in integer and floating-point type, including byte, sbyte, uint and ulong at
		// their limits, must count as numeric.
		List<object> numerics = new List<object>(){ 
				123,
				234.5,
				4.567e21,
				(byte)0,
				(byte)255,
				(sbyte)-128,
				(sbyte)127,
				uint.MaxValue,
				int.MinValue,
				int.MaxValue,
				ulong.MaxValue,
				long.MinValue,
				long.MaxValue,
				Single.MaxValue,
				Single.MinValue,
				Double.MaxValue,
				Double.MinValue
		};

		for( var i = 0; i < numerics.Count; ++i )
			Assert.isTrue( numerics[i].is_numeric_type() );

		// Strings must be rejected even when their text parses as a number, and so must pointer
		// types, char, null and bool.
		List<object> non_numerics = new List<object>(){ 
			"123",
			"234.5",
			"456.7e+19",
			"12abc",
			new UIntPtr( uint.MaxValue ),
			new IntPtr( int.MinValue ),
			'c',
			null,
			true,
			false,
		};

		for( var i = 0; i < non_numerics.Count; ++i )
			Assert.isFalse( non_numerics[i].is_numeric_type() );
	}

	[UnitTestMethod]
	public void test_ilist_to_json()
	{
		string values_json = m_array_of_values.to_json();
		Assert.isEqual( m_expected_array_of_values_as_list_json, values_json );

		// The same text goes through two parsers: one returns a List<object>, the other an
		// ArrayList.
		IList values_list = values_json.list_from_json();
		Assert.isTrue( values_list != null );
		IList values_array = values_json.array_list_from_json();
		Assert.isTrue( values_array != null );

		string values_list_json  = values_list.to_json();
		string values_array_json = values_array.to_json();
		// Only the two reserialized strings are compared with each other, not with the expected
		// constant.
		Assert.isEqual( values_list_json, values_array_json );

		//For this to work, it needs to be exactly like the top one, if the top one does not fail.
		List<object> values_list2 = new List<object>( m_array_of_values );
		// A List<object> copied from the array must serialize exactly like the array itself.
		string values_json2 = values_list2.to_json();
		Assert.isEqual( m_expected_array_of_values_as_list_json, values_json2 );

		// Repeats the round trip on the list-produced JSON, which the previous assertion showed
		// equals the array-produced JSON.
		values_list  = values_json2.list_from_json();
		values_array = values_json2.array_list_from_json();
		values_list_json  = values_list.to_json();
		values_array_json = values_array.to_json();
		Assert.isEqual( values_list_json, values_array_json );
	}

	[UnitTestMethod]
	public void test_array_with_nested_array()
	{
		// The expected text embeds the sample array twice, so both nested copies must serialize
		// the same way as the outer scalars around them.
		string values_json = m_arraylist_of_values.to_json();
		Assert.isEqual( m_expected_arraylist_of_values_json, values_json );

		IList values_list = values_json.list_from_json();
		Assert.isTrue( values_list != null );
		IList values_array = values_json.array_list_from_json();
		Assert.isTrue( values_array != null );

		string values_list_json  = values_list.to_json();
		string values_array_json = values_array.to_json();
		Assert.isEqual( values_list_json, values_array_json );
	}

	[UnitTestMethod]
	public void test_hashtable_with_nested_array()
	{
		string values_json = m_hashtable_of_values.to_json();
		Assert.isEqual( m_expected_hashtable_of_values_json, values_json );
		// One JSON object is parsed into both a Dictionary<string,object> and a Hashtable, and
		// both must reserialize to the same text.
		Dictionary<string,object> values_dictionary = values_json.dictionary_from_json();
		Assert.isTrue( values_dictionary != null );
		Hashtable values_hashtable = values_json.hash_table_from_json();
		Assert.isTrue( values_hashtable != null );

		string values_dictionary_json = values_dictionary.to_json();
		string values_hashtable_json  = values_hashtable.to_json();
		Assert.isEqual( values_dictionary_json, values_hashtable_json );
	}

	[UnitTestMethod]
	public void test_array_with_nested_objects()
	{
		// The outer list holds the ArrayList and the Hashtable, so the JSON is an array containing
		// an array of arrays and an object.
		List<object> values_list = new List<object>() { m_arraylist_of_values, m_hashtable_of_values, };
		string values_json = values_list.to_json();
		Assert.isEqual( m_expected_list_with_arraylist_and_hashtable_json, values_json );

		IList values_list_from = values_json.list_from_json();
		Assert.isTrue( values_list_from != null );
		IList values_array_from = values_json.array_list_from_json();
		Assert.isTrue( values_array_from != null );

		string values_list_json  = values_list_from.to_json();
		string values_array_json = values_array_from.to_json();
		Assert.isEqual( values_list_json, values_array_json );
	}

	[UnitTestMethod]
	public void test_hashtable_with_nested_hashtables()
	{
		Hashtable outter_hash = new Hashtable();

		outter_hash.Add( "Key 1", "Value One" );
		outter_hash.Add( "Key 2", null );
		outter_hash.Add( "Key 3", true );
		outter_hash.Add( "Key 4", 1234567890 );
		outter_hash.Add( "Key 5", PI );
		outter_hash.Add( "Key 6", m_array_of_values );
		outter_hash.Add( "Key 7", m_hashtable_of_values );

		// Calls the to_json extension in static form; Key 7 nests m_hashtable_of_values, whose
		// Nested 6 nests the sample array, giving three levels of containers.
		string outter_values_json = MiniJsonExtensions.to_json( outter_hash );
		Assert.isEqual( m_expected_hashtable_with_nested_containers_json, outter_values_json );

		Dictionary<string,object> values_dictionary    = outter_values_json.dictionary_from_json();
		Assert.isTrue( values_dictionary != null );
		Hashtable 		 		  values_hashtable     = outter_values_json.hash_table_from_json();
		Assert.isTrue( values_hashtable  != null );
		string outter_values_dictionary_json = MiniJsonExtensions.to_json( values_dictionary );
		string outter_values_hashtable_json  = MiniJsonExtensions.to_json( values_hashtable );
		Assert.isEqual( outter_values_dictionary_json, outter_values_hashtable_json );
	}

	[UnitTestMethod]
	public void test_dictionary_with_nested_objects()
	{
		Dictionary<string,object> outter_dictionary = new Dictionary<string, object>
		{
			{ "Key 1", "Value One" },
			{ "Key 2", null },
			{ "Key 3", true },
			{ "Key 4", 1234567890 },
			{ "Key 5", PI },
			{ "Key 6", m_array_of_values },
			{ "Key 7", m_hashtable_of_values },
		};

		// Same content as the Hashtable test, so a generic Dictionary must produce the same
		// expected text.
		string outter_values_json = MiniJsonExtensions.to_json( outter_dictionary );
		Assert.isEqual( m_expected_dictionary_with_nested_containers_json, outter_values_json );

		Dictionary<string,object> outter_values_dictionary    = outter_values_json.dictionary_from_json();
		Hashtable 		 		  outter_values_hashtable     = outter_values_json.hash_table_from_json();

		Assert.isTrue( outter_values_dictionary != null );
		Assert.isTrue( outter_values_hashtable  != null );

		string outter_values_dictionary_json = MiniJsonExtensions.to_json( outter_values_dictionary );
		string outter_values_hashtable_json  = MiniJsonExtensions.to_json( outter_values_hashtable );
		Assert.isEqual( outter_values_dictionary_json, outter_values_hashtable_json );
	}

	[UnitTestMethod]
	public void test_sorted_dictionary_with_nested_objects()
	{
		SortedDictionary<string,object> outter_dictionary = new SortedDictionary<string, object>();
		outter_dictionary.Add( "Key 7", m_hashtable_of_values );
		outter_dictionary.Add( "Key 6", m_array_of_values );
		outter_dictionary.Add( "Key 5", PI );
		outter_dictionary.Add( "Key 4", 1234567890 );
		outter_dictionary.Add( "Key 3", true );
		outter_dictionary.Add( "Key 2", null );
		outter_dictionary.Add( "Key 1", "Value One" );

		string outter_values_json = MiniJsonExtensions.to_json( outter_dictionary );
		Assert.isEqual( m_expected_sorted_dictionary_with_nested_containers_json, outter_values_json );

		Dictionary<string,object> outter_values_dictionary    = outter_values_json.dictionary_from_json();
		Hashtable 		 		  outter_values_hashtable     = outter_values_json.hash_table_from_json();

		Assert.isTrue( outter_values_dictionary != null );
		Assert.isTrue( outter_values_hashtable  != null );

		string outter_values_dictionary_json = MiniJsonExtensions.to_json( outter_values_dictionary );
		string outter_values_hashtable_json  = MiniJsonExtensions.to_json( outter_values_hashtable );
		Assert.isEqual( outter_values_dictionary_json, outter_values_hashtable_json );
	}

	[UnitTestMethod]
	public void test_dictionary_with_int_as_key()
	{
		// Non-string keys: the serializer must turn each int key into a quoted string key.
		Dictionary<int,object> outter_dictionary = new Dictionary<int, object>
		{
			{ 1, "Value One" },
			{ 2, null },
			{ 3, true },
			{ 4, 1234567890 },
			{ 5, PI },
			{ 6, m_array_of_values },
			{ 7, m_hashtable_of_values },
		};

		string outter_values_json = MiniJsonExtensions.to_json( outter_dictionary );
		Assert.isEqual( m_expected_dictionary_with_int_keys_json, outter_values_json );

		Dictionary<string,object> outter_values_dictionary    = outter_values_json.dictionary_from_json();
		Hashtable 		 		  outter_values_hashtable     = outter_values_json.hash_table_from_json();

		// Only non-null results are checked here; the reserialized text is not compared in this
		// test.
		Assert.isTrue( outter_values_dictionary != null );
		Assert.isTrue( outter_values_hashtable  != null );
	}


}
