/*
 * Returns local time as whole seconds counted from DateTime's minimum value.
 */
using VALROVIA.Util;
using System;
using UnityEngine;
using Zenject;

namespace VALROVIA.Util
{
  public class DefaultTimeService : ITimeService
  {
    public long NowInSeconds()
    {
      return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
    }
  }
}
