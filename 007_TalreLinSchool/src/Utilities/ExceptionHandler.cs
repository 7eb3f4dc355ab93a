/*
 * While an instance exists, sends exceptions that reach AppDomain.UnhandledException to the Unity
 * console through Debug.LogException; subscribing in Start and unsubscribing in OnDestroy ties the
 * hook to this component's lifetime.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    // Because unity editor freezes when unhandled exception happens
    public class ExceptionHandler : MonoBehaviour
    {
        public void Start()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }
        
        static public void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            UnityEngine.Debug.LogException((Exception) args.ExceptionObject);
        }

        public void OnDestroy()
        {
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
        }
    }
}
