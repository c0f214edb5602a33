/*
 * Wraps a Unity Color so it can be sorted: CompareTo orders by the red channel alone, puts null
 * first, and throws ArgumentException for any other type.
 */
using System;
using UnityEngine;

public class ComparableColor : IComparable {
	private Color m_color;

	public ComparableColor(Color color) {
		m_color = color;
	}

	public Color Color {
		get { return m_color; }
		set { m_color = value; }
	}

	public int CompareTo(object obj) {
		if (obj == null) { return 1; }

		ComparableColor otherComparableColor = obj as ComparableColor;
		if (otherComparableColor != null) {
			Color col = Color;
			return col.r.CompareTo(otherComparableColor.Color.r);
		}
		else {
			throw new ArgumentException("Object is not a ComparableColor");
		}
	}
}
