/*
 * Flag test: true when the two InputType values share any set bit.
 */
using UnityEngine;

public static class EnumExtensions
{
	public static bool Contains(this InputType inputType, InputType type)
	{
		return (inputType & type) != 0;
	}
}
