/*
 * Holds a power-up's ID and its changeable start time, which WriteTables saves.
 */
using System;

public class PowerUpInfo {
	
	public PowerUpInfo(PowerUpID iPowerUpID, DateTime iStartTime)
	{
		powerUpID	= iPowerUpID;
		startTime	= iStartTime;
	}
	
	public PowerUpID	powerUpID	{ get; private set; }
	public DateTime		startTime	{ get; set; }
}
