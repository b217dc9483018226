namespace Assets.Scripts
{
	public enum GameMode
	{
		// Course à travers les arches, sans tir
		Arch,

		// Ballons à abattre
		Balloon,

		// Niveau bonus
		Bonus
	}
}
