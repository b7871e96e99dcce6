/*
 * Names an animator state and how long it plays, defaulting to one second.
 */
using System;

[Serializable]
public class animClass
{
	public string name;
	public float length;

	public animClass()
	{
		length = 1f;
	}
}
