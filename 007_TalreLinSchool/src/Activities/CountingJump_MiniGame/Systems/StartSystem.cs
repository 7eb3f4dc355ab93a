/*
 * Switches the mini-game between the start screen and play. DisplayStartScreen resets every
 * system, hides the game-over screen, pauses each IResumable under the parent and shows the start
 * screen and home button. Choosing a player count resets again and writes the count and newGame
 * flag to the Game entity, which PlayerSystem polls to rebuild players. It then resumes the
 * IResumable systems and hides the screen shortly after.
 */
using TalreLin.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Entities;
using TalreLin.School.Activities.CountingJump_MiniGame.Systems.api;
using TalreLin.School.Activities.CountingJump_MiniGame.View;
using TalreLin.AccountServices.Utilities;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CountingJump_MiniGame.Systems
{
    public class StartSystem : EntitySystem
    {
        [SerializeField]
        private StartScreen startScreen;

        [SerializeField]
        private Game game;

        [SerializeField]
        private Button goToStart;

        [SerializeField]
        private PlayerSystem playerSystem;

        [SerializeField]
        private PlatformGenerationSystem platformgenerationSystem;

        [SerializeField]
        private TimedButton homeButton;

        public override void Start()
        {
            base.Start();
            goToStart.onClick.AddListener(() =>
            {
                DisplayStartScreen();
            });
            startScreen.PlayerCountChoice += OnPlayerCountChoice;
            DisplayStartScreen();
        }

        private void OnPlayerCountChoice(int playerCount)
        {
            this.GetSystem<ResetSystem>().Reset();
            game.playerCount = playerCount;
            // Setting newGame makes PlayerSystem rerun ResetGame even when the count is unchanged
            // from the last game.
            game.newGame = true;
            transform.parent.GetComponentsInChildren<IResumable>().ToList().ForEach(s => s.OnResume());
            StartCoroutine(HideStartScreen());
            this.GetSystem<MusicSystem>().MusicUp();
        }

        public IEnumerator HideStartScreen()
        {
            yield return new WaitForSeconds(0.1f);
            startScreen.gameObject.SetActive(false);
            homeButton.gameObject.SetActive(false);
            // The camera component is enabled again only after the start screen and home button
            // are hidden.
            Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.enabled = true;
        }

        public void DisplayStartScreen()
        {
            this.GetSystem<ResetSystem>().Reset();
            this.GetSystem<GameOverSystem>().HideGameOverScreen();
            transform.parent.GetComponentsInChildren<IResumable>().ToList().ForEach(s => s.OnPause());
            startScreen.gameObject.SetActive(true);
            homeButton.gameObject.SetActive(true);
            this.GetSystem<MusicSystem>().MusicDown();
        }

        public bool IsDisplaying()
        {
            return startScreen.gameObject.activeInHierarchy;
        }
    }
}
