/*
 * A screen transition built from Unity coroutines, which Intro and Outro expose as UniTasks run on
 * this component. Intro lays out a tile grid sized from the camera aspect and canvas, hides every
 * animated element, starts a halo pulse that never ends on its own, pops the tiles in a batch per
 * frame, and then scales the portal open. Outro moves one character along one trajectory, starts
 * closing the portal with a lightning flash, and after half a second shrinks the tiles away.
 * Several animations are started with StartCoroutine without being awaited, so they overlap with
 * the awaited steps.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TalreLin.School.Utilities;
using TalreLin.Transitions;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Transitions {
    public class SquareClubTransitioner : MonoTransitioner {
        #region Variables
        #region Tiles
        [SerializeField] private RectTransform backgroundContainer;
        [SerializeField] private Image backgroundTilePrefab;
        [SerializeField] private List<Image> backgroundTiles = new List<Image>();
        [SerializeField] private float tileSize = 50f;
        [SerializeField] private Camera loadingCamera;
        [SerializeField] private Canvas canvas;
        #endregion
        #region Character
        [SerializeField] private List<RectTransform> characters = new List<RectTransform>();
        /// <summary>
        /// Chosen independently of characters, so any character can be paired with any trajectory.
        /// </summary>
        [SerializeField] private List<CharacterTrajectory> characterTrajectories = new List<CharacterTrajectory>();
        #endregion
        #region Portal
        [SerializeField] private Transform portalImage;
        [SerializeField] private Image lightning;
        #endregion
        #region Halo
        [SerializeField] private Image halo;
        #endregion
        #region class
        [System.Serializable]
        public class CharacterTrajectory {
            /// <summary>
            /// The character is placed at apparitionPosition's world position, while the Move
            /// endpoints are the localPositions of both anchors. Rotation is Euler angles in
            /// degrees.
            /// </summary>
            public RectTransform apparitionPosition;
            public RectTransform disappearPosition;
            public Vector3 rotation;
        }
        #endregion
        #endregion

        #region Main
        #region Sequences
        public override Cysharp.Threading.Tasks.UniTask Intro(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) { return StartFadeIn().ToUniTask(this); }

        public override Cysharp.Threading.Tasks.UniTask Outro(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) { return FadeOut().ToUniTask(this); }

        public override void Dispose() {

        }
        #endregion
        private IEnumerator StartFadeIn() {
            SetupBackgroundTiles();
            yield return FadeIn();
        }

        private IEnumerator FadeOut() {

            yield return AnimateCharacters();

            // Not awaited. The portal's X scale takes 0.75 s, so the tiles start shrinking at 0.5
            // s while the portal is still closing.
            StartCoroutine(ClosePortal());

            yield return new WaitForSeconds(0.5f);

            yield return AnimBackgroundTiles(1f, 0f, VALROVIA.Core.Math.Ease.Linear, VALROVIA.Core.Math.Ease.EaseOutSquaredIdentity);
        }
        #region FadeIn
        /// <summary>
        /// This Coroutine does the following:
        /// 1. The halo starts glowing
        /// 2. The background tiles animate in
        /// 3. The portal opens up
        /// </summary>
        private IEnumerator FadeIn() {

            #region Initialization
            // Everything is zeroed before any animation starts, so nothing is visible until its
            // own step. Characters only grow again in Outro.
            lightning.transform.localScale = Vector3.zero;
            backgroundTiles.ForEach(x => x.transform.localScale = Vector3.zero);
            characters.ForEach(x => x.transform.localScale = Vector3.zero);
            portalImage.localScale = Vector3.zero;
            #endregion

            // Not awaited: the halo fades in over 0.5 s while the tiles animate, then pulses
            // between alpha 1 and 0.65.
            StartCoroutine(GlowHalo());

            yield return AnimBackgroundTiles(0f, 1f, VALROVIA.Core.Math.Ease.Linear, VALROVIA.Core.Math.Ease.EaseInSquaredIdentity);

            yield return new WaitForSeconds(0.05f);

            yield return OpenPortal();

            yield return new WaitForSeconds(0.75f);
        }
        #endregion Fade In

        #region Halo
        private IEnumerator GlowHalo() {
            yield return AnimationUtils.Fade(halo, 0f, 1f, 0.5f, VALROVIA.Core.Math.Ease.EaseInSquaredIdentity, false);
            // No exit condition, so this loop ends only when Unity stops the coroutine, and it
            // keeps running through Outro.
            while(true) {
                yield return AnimationUtils.Fade(halo, 1f, 0.65f, 0.75f, VALROVIA.Core.Math.Ease.CircularEaseOut, false);
                yield return AnimationUtils.Fade(halo, 0.65f, 1f, 0.75f, VALROVIA.Core.Math.Ease.CircularEaseOut, false);
            }
        }
        #endregion
        #region Portal
        private IEnumerator OpenPortal() {
            yield return AnimationUtils.Scale(portalImage, 0f, 1f, 0.25f, VALROVIA.Core.Math.Ease.BackEaseInIdentity);
        }

        private IEnumerator LightningEffect() {
            // The fade and the scale run together for 0.35 s, then the fade out adds another 0.35
            // s, about 0.7 s overall.
            StartCoroutine(AnimationUtils.Fade(lightning, 0f, 1f, 0.35f, VALROVIA.Core.Math.Ease.EaseInSquaredIdentity, false));
            yield return AnimationUtils.Scale(lightning.transform, 0f, 1f, 0.35f, VALROVIA.Core.Math.Ease.Linear);
            yield return AnimationUtils.Fade(lightning, 1f, 0f, 0.35f, VALROVIA.Core.Math.Ease.EaseOutSquaredIdentity, false);
        }

        private IEnumerator ClosePortal() {
            // Height collapses in 0.25 s while width takes 0.75 s, so the portal flattens into a
            // horizontal line before vanishing. The awaited X scale sets the method's duration.
            StartCoroutine(AnimationUtils.ScaleY(portalImage, 1f, 0f, 0.25f, VALROVIA.Core.Math.Ease.EaseInSquaredIdentity));
            StartCoroutine(LightningEffect());

            yield return AnimationUtils.ScaleX(portalImage, 1f, 0f, 0.75f, VALROVIA.Core.Math.Ease.EaseOutSquaredIdentity);
        }
        #endregion

        #region Characters
        private IEnumerator AnimateCharacters() {
            RectTransform chosenChar = AppUtils.GetElt(characters);
            CharacterTrajectory chosenTrajectory = AppUtils.GetElt(characterTrajectories);

            chosenChar.localRotation = Quaternion.Euler(chosenTrajectory.rotation);

            yield return SpawnCharacter(chosenChar, chosenTrajectory);
        }

        private IEnumerator SpawnCharacter(RectTransform _character, CharacterTrajectory _trajectory) {
            _character.position = _trajectory.apparitionPosition.position;

            yield return AnimationUtils.Scale(_character, 0.75f, 1f, 0.5f, VALROVIA.Core.Math.Ease.BackEaseInIdentity);
            yield return AnimationUtils.Move(_character, _trajectory.apparitionPosition.localPosition, _trajectory.disappearPosition.localPosition, 0.35f, VALROVIA.Core.Math.Ease.EaseInSquaredIdentity, VALROVIA.Core.Math.Ease.EaseInSquaredIdentity, false);

            yield break;
        }
        #endregion

        #region Tiles
        /// <summary>
        /// Sets the cover background into place
        /// </summary>
        private void SetupBackgroundTiles() {
            // Worked example: tileSize 50 with aspect 16/9 gives about 88.9. A 1920×1080 pixel
            // rect at canvas scale 1 then gives ceil(1080/88.9) = 13 rows and ceil(1920/88.9) = 22
            // columns, 286 tiles. Rounding up makes the grid reach or overshoot both edges.
            float scaleFactor = tileSize * loadingCamera.aspect;
            Vector2 backgroundSize = canvas.pixelRect.size / canvas.scaleFactor;
            int backgroundNumColumn = 0;
            int backgroundNumRow = 0;

            backgroundNumRow = Mathf.CeilToInt(backgroundSize.y / scaleFactor);
            backgroundNumColumn = Mathf.CeilToInt(backgroundSize.x / scaleFactor);

            backgroundContainer.offsetMin = new Vector2(scaleFactor * 0.5f, scaleFactor * 0.5f);
            for(int columnIndex = 0; columnIndex < backgroundNumColumn; columnIndex++) {
                for(int rowIndex = 0; rowIndex < backgroundNumRow; rowIndex++) {
                    Image newImage = Instantiate(backgroundTilePrefab, Vector3.zero, Quaternion.identity, backgroundContainer);
                    newImage.transform.localPosition = Vector3.zero;
                    newImage.transform.localScale = Vector3.zero;

                    newImage.rectTransform.sizeDelta = new Vector2(scaleFactor, scaleFactor);
                    newImage.rectTransform.anchoredPosition = new Vector2(scaleFactor * columnIndex, scaleFactor * rowIndex);

                    // Tiles are appended to the list assigned in the inspector, so every tile
                    // created here takes part in both AnimBackgroundTiles passes.
                    backgroundTiles.Add(newImage);
                }
            }
        }

        private IEnumerator AnimBackgroundTiles(float _from, float _to, VALROVIA.Core.Math.Ease _scale, VALROVIA.Core.Math.Ease _fade) {
            List<Image> tiles = new List<Image>();

            tiles.AddRange(backgroundTiles);
            // About √n tiles start per frame, so a pass takes roughly √n frames: 286 tiles gives
            // 17 per frame. With no tiles, the while loop is skipped.
            int tilePerFrame = Mathf.RoundToInt(Mathf.Sqrt(tiles.Count));
            while(tiles.Count > 0) {
                // tileIndex rises while tiles shrinks, so the last batch can take fewer tiles.
                // With 3 left, indices 0 and 1 run and the third tile waits for the next frame.
                for(int tileIndex = 0; tileIndex < tilePerFrame && tileIndex < tiles.Count; tileIndex++) {
                    Image chosenTile = AppUtils.GetElt(tiles);

                    // _from and _to serve as both scale and alpha, so 0 to 1 grows and shows a
                    // tile. Each animation lasts 0.25 s and is not awaited, so this coroutine
                    // finishes before the last tiles do.
                    StartCoroutine(AnimationUtils.Scale(chosenTile.transform, _from, _to, 0.25f, _scale));
                    StartCoroutine(AnimationUtils.Fade(chosenTile, _from, _to, 0.25f, _fade, false));

                    // Removing the picked tile keeps it from being picked again in this pass.
                    tiles.Remove(chosenTile);
                }

                yield return null;
            }

            yield return null;
        }
        #endregion
        #endregion
    }
}
