/// <summary>
/// Render layers by name; MenuGui and UI3D are both the layer the UI 3D camera draws.
/// </summary>
public enum Layer
{
	MenuGui = Globals.LAYER_UI3D,
	UI3D = Globals.LAYER_UI3D
}
