/*
 * MonoBehaviour whose Start and Update are empty, so it has no behaviour.
 */
using UnityEngine;

namespace TalreLin.School.Activities.Time_MiniGame.View.DateTime
{
	public class YearScroller : MonoBehaviour
	{
		private void Start()
		{
			
		}

		private void Update()
		{

		}
	}
}
