using UnityEngine;

/// <summary>
/// Base of every screen that UIController stacks. Init runs once, on the first push; Show and Hide
/// switch the screen's GameObject (with its children) on and off. Nothing is abstract: most screens
/// override only some of these.
/// </summary>
public abstract class UIScreen : MonoBehaviour
{
	#region UIScreen IMPLEMENTATION

	public virtual void Init()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActiveRecursively(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Whether the background behind this screen is frozen while it is on top; screens that show
	/// the running game (ingame, tutorial, level end...) answer false.
	/// </summary>
	public virtual bool shouldFreezeBackground
	{
		get { return true; }
	}

	/// <summary>
	/// The screens that go back override this; the others (the load screen and the screens of a
	/// running level) ignore the key, since popping them would leave the game without a screen.
	/// </summary>
	public virtual void HandleHardwareBackButtonPressed()
	{
	}

	#endregion // UIScreen IMPLEMENTATION
}
