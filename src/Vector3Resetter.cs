using UnityEngine;

public static class Vector3Resetter
{
	public static void Reset(ref Vector3 position)
	{
		position = Vector3.zero;
	}
}
