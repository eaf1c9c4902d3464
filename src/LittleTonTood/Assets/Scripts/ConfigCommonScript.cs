/*
 * Exposes the last awoken instance through a static property for lookup.
 */
using UnityEngine;

public class ConfigCommonScript : MonoBehaviour
{
	public static ConfigCommonScript instance { get; private set; }

	protected void Awake()
	{
		instance = this;
	}
}
