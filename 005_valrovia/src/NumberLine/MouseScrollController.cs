/*
 * Turns raw mouse-wheel input into scroll gestures: a wheel reading of at least 0.1 starts one,
 * each frame of it adds the reading to Force and raises onScroll, and onScrollEnd fires once the
 * wheel has been idle long enough. Update reads the wheel first, so Delta always holds this
 * frame's value.
 */
using UnityEngine;
using System;
using Zenject;

namespace VALROVIA.NumberLine
{
  public class MouseScrollController : MonoBehaviour
  {
    public float Delta { get { return scrollDelta; } }
    public float Force { get { return scrollForce; } }

    public event Action onScroll;
    public event Action onScrollEnd;

    private float nextCheckTimer= 0;
    private bool isScrolling = false;
    private float scrollDelta = 0;
    private float scrollForce = 0;

    private void Update()
    {
      scrollDelta = Input.mouseScrollDelta.y;
      ScrollBegin();
      if (!isScrolling) { return; }
      Scrolling();
    }

    private void ScrollBegin()
    {
      if (Mathf.Abs(scrollDelta) < 0.1 || isScrolling) { return; }
      // Force and the idle timer restart at zero for each new gesture, so Force sums only the
      // current gesture's input.
      scrollForce = nextCheckTimer = 0;
      isScrolling = true;
    }

    private void Scrolling()
    {
      scrollForce += scrollDelta;
      if(onScroll != null) { onScroll(); }

      nextCheckTimer += Time.deltaTime;
      if (Mathf.Abs(scrollDelta) >= 0.1) { nextCheckTimer = 0; }
      // The gesture ends only after 0.1 s without wheel input, so idle frames between wheel ticks do not end
      // the gesture.
      if (nextCheckTimer > 0.1f)
      {
        nextCheckTimer = 0;
        if (Mathf.Abs(scrollDelta) < 0.1) { ScrollEnd(); }
      }
    }

    private void ScrollEnd()
    {
      if (!isScrolling) { return; }
      isScrolling = false;
      if (onScrollEnd != null) { onScrollEnd(); }
    }
  }
}
