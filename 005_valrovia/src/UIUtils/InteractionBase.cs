/*
 * Empty MonoBehaviour base shared by the clickable and draggable components.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.UIUtils
{
    public abstract class InteractionBase : MonoBehaviour
    {
    }
}
