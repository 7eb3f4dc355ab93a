// Stand-in for Unium (the in-game test-automation web server): the component only; no server is started.
using UnityEngine;

public class UniumComponent : MonoBehaviour
{
}
