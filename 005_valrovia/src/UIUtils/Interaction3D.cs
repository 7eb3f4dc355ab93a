namespace VALROVIA.UIUtils
{
	/// <summary>
	/// Marks an interaction component that gets its pointer events through a 3D collider.
	/// </summary>
	public interface Interaction3D
	{
	}
}
