/// <summary>
/// Maps a collider tag to a TerrainType value as an int: leaf ground and platforms give Grass, dirt
/// and wood get their own types, and any other tag gives Stone.
/// </summary>
public class Terrain 
{
	public static int GetTerrainType(string tag)
	{
		int type = (int)TerrainType.Grass;

		switch (tag)
		{
			case "Ground_Leaves":
			case "Platform":
			case "PlatformMover":
				type = (int)TerrainType.Grass;
				break;

			case "Ground_Dirt":
				type = (int)TerrainType.Dirt;
				break;

			case "Ground_Wood":
				type = (int)TerrainType.Wood;
				break;

			case "TrapDoor":
			case "Rock":
			case "Ground_Stones":
			default:
				type = (int)TerrainType.Stone;
				break;

		}


		return type;
	}
}
