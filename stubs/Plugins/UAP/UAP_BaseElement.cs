// Stand-in for the UI Accessibility Plugin (UAP): the base of the accessible UI elements the reader would visit.
using UnityEngine;

public class UAP_BaseElement : MonoBehaviour
{
}
