using UnityEngine;

public class LevelBonus : Level
{
	public int BalloonsToShoot;

	// Le nombre de ballons posés, chacun sur un spawn différent.
	public int BalloonsCount;

	public GameObject BonusBalloonPrefab;
}
