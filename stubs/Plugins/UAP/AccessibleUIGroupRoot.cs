// Stand-in for the UI Accessibility Plugin (UAP): a group of accessible elements, activated when ShouldActivateContainer says so;
// while accessibility is on, the reader goes through the group's elements (logged, no speech).
using System;
using UnityEngine;

public class AccessibleUIGroupRoot : MonoBehaviour
{
    public Func<bool> ShouldActivateContainer;

    bool refreshPending;
    bool containerActive;

    // The container is (de)activated on the next Update.
    public void RefreshNextUpdate() => refreshPending = true;

    public void DeactivateContainer_Internal() => SetContainerActive(false);

    void Update()
    {
        if (!refreshPending) return;
        refreshPending = false;
        SetContainerActive(ShouldActivateContainer == null || ShouldActivateContainer());
    }

    void SetContainerActive(bool active)
    {
        if (containerActive == active) return;
        containerActive = active;
        Debug.Log($"UAP: group {name} " + (active ? "activated" : "deactivated"));
        if (!active || !UAP_AccessibilityManager.IsActive() || !UAP_AccessibilityManager.IsReaderEnabled) return;
        foreach (var element in GetComponentsInChildren<UAP_BaseElement>())
        {
            var label = element.GetComponentInChildren<UnityEngine.UI.Text>();
            Debug.Log("UAP: reads " + (label != null && label.text != "" ? label.text : element.name));
        }
    }
}
