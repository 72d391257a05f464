/// <summary>
/// Render layers as int constants; MENU is the layer of the 3D menu models.
/// </summary>
public static class Layers
{
	public const int MENU = Globals.LAYER_UI3D;
}
