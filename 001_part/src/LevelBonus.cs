using UnityEngine;

public class LevelBonus : Level
{
	public int BalloonsToShoot;

	/// <summary>
	/// Le nombre de ballons posés, chacun sur un spawn différent.
	/// </summary>
	public int BalloonsCount;

	public GameObject BonusBalloonPrefab;
}
