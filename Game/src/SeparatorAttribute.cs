/*
 * Property attribute that holds a title, a text gap and a border offset. The parameterless form
 * uses an empty title, a gap of 10 and an offset of 0.
 */
using UnityEngine;

public class SeparatorAttribute : PropertyAttribute
{
	public readonly string title;
	public readonly float textGap;
	public readonly float borderOffset;

	public SeparatorAttribute() : this(string.Empty, 10f, 0f)
	{
	}

	public SeparatorAttribute(string _title, float textGap = 10f, float borderOffset = 0f)
	{
		title = _title;
		this.textGap = textGap;
		this.borderOffset = borderOffset;
	}
}
