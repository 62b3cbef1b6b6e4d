/*
 * Market choices: four named ones, with None as the last.
 */
using UnityEngine;

public enum Market
{
	Bazar,
	Cando,
	IranApps,
	Myket,
	None
}
