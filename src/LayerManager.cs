/// <summary>
/// The layer numbers that the scripts raycast against and compare with.
/// </summary>
public class LayerManager
{
	public static int LayerUI(){ return 5; }
	public static int LayerTerrain(){ return 8; }
	public static int LayerBall(){ return 9; }
	public static int LayerCreep(){ return 10; }
	public static int LayerCreepF(){ return 11; }
	public static int LayerTower(){ return 12; }
}
