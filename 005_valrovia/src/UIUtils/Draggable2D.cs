/*
 * Drag target for 2D objects; Unity requires and adds a BoxCollider2D.
 */
using UnityEngine;

namespace VALROVIA.UIUtils
{
	[RequireComponent( typeof( BoxCollider2D ) )]
	public class Draggable2D : DraggableBase, Interaction2D
	{

	}
}
