/*
 * The direction in which SpawnManager lays out new spawn groups.
 */
namespace lannevan.platform2d
{
	public enum SpawnDirection
	{
		Right,
		Left,
		Up
	}
}
