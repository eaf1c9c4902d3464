/*
 * Gives the launch velocity that reaches a target after a fixed time under gravity.
 */
using UnityEngine;

public static class MathsExtentionScript
{
	public static Vector3 GetVelocityForProjectileConstantTime(Vector3 from, Vector3 to, float time, Vector3 gravity)
	{
		return (to - from) / time - gravity * (0.5f * time);
	}
}
