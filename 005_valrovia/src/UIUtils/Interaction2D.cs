namespace VALROVIA.UIUtils
{
	/// <summary>
	/// Marks an interaction component that gets its pointer events through a 2D collider.
	/// </summary>
	public interface Interaction2D
	{
	}
}
