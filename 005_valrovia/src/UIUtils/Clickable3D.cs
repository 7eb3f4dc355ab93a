/*
 * Click target for 3D objects; Unity requires and adds a BoxCollider.
 */
using UnityEngine;

namespace VALROVIA.UIUtils
{
	[RequireComponent( typeof( BoxCollider ) )]
	public class Clickable3D : ClickableBase, Interaction3D
	{

	}
}
