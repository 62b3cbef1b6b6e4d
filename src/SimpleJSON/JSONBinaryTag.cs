/*
 * Seven tag kinds numbered 1 to 7; no member has value zero.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}
}
