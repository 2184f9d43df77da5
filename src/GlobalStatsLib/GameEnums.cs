/*
 * Declares game-wide enums: score adding modes, which element or popup is open, how a cocktail is
 * obtained and kinds of price.
 */
using UnityEngine;


public enum TipeAddingScores
{
    none, one , two
}
public enum open_elemet
{
    fruit,
    glass
}
public enum popup_stat
{
	fruit_openned, glass_openned, all_close
}


namespace GlobalStatsLib
{
	public enum coctailType
	{
		free,
		ads,
		coins
	}
	
	public enum coastType
	{
	    drink,
		fruit,
		fruitMedium,
		fruitHard,
		glass_s_c,
		glass_m_c,
		glass_h_c,
	
		
		none
	}

	
}
