/*
 * Drag target for 3D objects; Unity requires and adds a BoxCollider.
 */
using UnityEngine;

namespace VALROVIA.UIUtils
{
	[RequireComponent( typeof( BoxCollider ) )]
	public class Draggable3D : DraggableBase, Interaction3D
	{

	}
}
