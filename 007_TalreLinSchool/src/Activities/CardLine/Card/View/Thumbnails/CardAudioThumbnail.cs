/*
 * Audio thumbnail whose button plays the card's numeric value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CardLine.Card.View.Thumbnails
{
    public class CardAudioThumbnail : CardThumbnailView
    {
        [SerializeField]
        private Button playButton;

        protected override void Refresh()
        {
            base.Refresh();

            // Removing first keeps one listener however often Refresh runs.
            playButton.onClick.RemoveListener(OnPlayButtonClick);
            playButton.onClick.AddListener(OnPlayButtonClick);
        }

        private void OnPlayButtonClick()
        {
            // The cast truncates, so 3.7 plays 3.
            NbrSoundMgr.PlayNumber((int)contentValue, NbrSoundMgr.Option.None);
        }
    }
}
