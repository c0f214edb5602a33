/*
 * Static helpers that resize arrays and check arrays or values before use. A failed check returns
 * false and, unless logging is turned off, logs a Unity warning tied to the optional context
 * object.
 */
using System;
using UnityEngine;

public class NamedValueUtility {

	/// <summary>
	/// Replaces the caller's array with a new one whose length is the old length plus delta,
	/// clamped at 0, and copies elements up to the shorter length. For a length-5 array: delta -2
	/// keeps the first 3, +2 adds two default(T) slots, and -9 gives an empty array. The array
	/// passed in must not be null.
	/// </summary>
	public static void resize_array<T>(ref T[] array, int delta) {
		int current_count = array.Length;
		int new_size = Mathf.Max(0, current_count + delta);
		T[] new_array = new T[new_size];

		for (int i = 0; i < Mathf.Min(new_size, current_count); i++) {
			new_array[i] = array[i];
		}

		array = new_array;
	}

	/// <summary>
	/// Reference-type check: fails on a null array, an empty array, or the first null element, and
	/// logs that element's index.
	/// </summary>
	public static bool validity_check_array<T>( T[] array, UnityEngine.Object context = null, bool output_debug_logs = true ) where T : class {
		if ( array == null ) {
			if ( output_debug_logs ) {
				Debug.LogWarning( "array is null!", context );
			}
			return false;
		}
		
		if ( array.Length == 0 ) {
			if ( output_debug_logs ) {
				Debug.LogWarning( "array.Length == 0!", context );
			}
			return false;
		}
		
		for ( int loop_counter = 0; loop_counter < array.Length; loop_counter++ ) {
			if ( array[ loop_counter ] == null ) {
				if ( output_debug_logs ) {
					Debug.LogWarning( ("array[" + loop_counter + "] is null"), context );
				}
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Value-type check: fails on a null or empty array, or on the first element below min_value.
	/// That last case logs twice, once inside validity_check and once here with the index.
	/// </summary>
	public static bool validity_check_array<T>( T[] array, T min_value, UnityEngine.Object context = null, bool output_debug_logs = true ) where T : struct, IComparable {
		if ( array == null ) {
			if ( output_debug_logs ) {
				Debug.LogWarning( "array is null!", context );
			}
			return false;
		}
		
		if ( array.Length == 0 ) {
			if ( output_debug_logs ) {
				Debug.LogWarning( "array.Length == 0!", context );
			}
			return false;
		}
		
		for ( int loop_counter = 0; loop_counter < array.Length; loop_counter++ ) {
			if ( !validity_check( array[ loop_counter ], min_value, context, output_debug_logs ) ) {
				if ( output_debug_logs ) {
					Debug.LogWarning( ("array[" + loop_counter + "] < " + min_value), context );
				}
				return false;
			}
		}
		
		return true;
	}
	
	public static bool validity_check<T>( T value, T min_value, UnityEngine.Object context = null, bool output_debug_logs = true ) where T : struct, IComparable {
		// Goes through IComparable, so a value equal to min_value passes and only strictly smaller
		// values fail.
		if ( value.CompareTo( min_value ) < 0 ) {
			if ( output_debug_logs ) {
				Debug.LogWarning( "Value is below min_value!", context );
			}
			return false;
		}
		return true;
	}
}
