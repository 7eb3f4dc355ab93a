/*
 * Click target for 2D objects; Unity requires and adds a BoxCollider2D.
 */
using UnityEngine;

namespace VALROVIA.UIUtils
{
	[RequireComponent( typeof( BoxCollider2D ) )]
	public class Clickable2D : ClickableBase, Interaction2D
	{

	}
}
