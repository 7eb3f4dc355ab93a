/*
 * Switches the statistics sandbox between a title screen and the main panel by toggling serialized
 * objects, and starts on the title screen.
 */
using TalreLin.School.Activities.StatSandbox.Views;
using UnityEngine;

namespace TalreLin.School.Activities.StatSandbox
{
    public class StatPanelSelector : MonoBehaviour
    {
        [SerializeField] GameObject homeButton;
        [SerializeField] GameObject mainPanel;
        [SerializeField] GameObject titlePanel;
        [SerializeField] GameObject navigation;

        [SerializeField] GameObject bin;
        [SerializeField] GameObject title;

        [SerializeField] StatViewSelector selector;

        void Start()
        {
            ToTitlePanel();
        }

        public void ToTitlePanel()
        {
            homeButton.SetActive(true);
            mainPanel.SetActive(false);
            titlePanel.SetActive(true);
            // Every direct child of navigation is hidden, and the bin and title objects are shown.
            foreach (Transform child in navigation.transform) child.gameObject.SetActive(false);

            bin.SetActive(true);
            title.SetActive(true);
        }

        public void ToMainPanel()
        {
            homeButton.SetActive(false);
            mainPanel.SetActive(true);
            titlePanel.SetActive(false);
            foreach (Transform child in navigation.transform) child.gameObject.SetActive(true);

            // Bin is not touched here, so it keeps whatever state the title panel left it in.
            title.SetActive(false);

            // The selector's reset coroutine runs on this component, so it is tied to this
            // object's lifetime rather than the selector's.
            StartCoroutine(selector.ResetAllViewsCoroutine());
        }
    }
}
