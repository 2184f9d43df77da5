/*
 * Shows the GlobalStats price for ThisType, cast to int, in the attached Text at Start.
 */
using GlobalStatsLib;
using UnityEngine;
using UnityEngine.UI;


public class LockedCoastText : MonoBehaviour
{
	public coastType ThisType;

	private void Start()
	{
		GetComponent<Text>().text = ((int)GlobalStats.GetPriceForType(ThisType)).ToString();
	}

	private void Update()
	{
	}
}
