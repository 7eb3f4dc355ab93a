/*
 * Connects the drawing tool's controls to the drawing engine. In Awake it fills the color menu
 * from the config, hooks up each button and menu, and pushes the config's background, starting
 * color, brush size, undo depth and texture size into the engine. Menu choices set the engine's
 * brush color and size by index into the config lists, trash clears the drawing, and undo steps
 * back, with the undo button enabled only while the engine reports it can undo. Done stores a
 * downscaled copy of the drawing in a capped list mirrored by the slot row, then raises DoneEvent
 * with the full texture.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;
using System.Collections.Generic;
using TalreLin.School.Core.Tools.BitmapDrawing.Config;
using TalreLin.School.Core.Tools.BitmapDrawing.Scripts;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Scripts.UI
{
    public class BitmapDrawingEvent : UnityEvent<Texture2D> { }

    public class BitmapDrawingToolUI : MonoBehaviour
    {
        [SerializeField] private BitmapDrawingToolConfig config;

        [SerializeField] private BitmapDrawingToolColorDropMenu colorDropMenu;
        [SerializeField] private BitmapDrawingToolDropMenu brushSizeDropMenu;

        [SerializeField] private Button closeButton;
        [SerializeField] private Button doneButton;
        [SerializeField] private Button undoButton;
        [SerializeField] private Button trashButton;

        [SerializeField] private BitmapDrawingToolSignal drawingToolEngine;
        [SerializeField] private BitmapDrawingToolSlotSaver bitmapDrawingToolSlotSaver;

        public UnityEvent CloseEvent = new UnityEvent();
        public BitmapDrawingEvent DoneEvent = new BitmapDrawingEvent();
        public BitmapDrawingEvent SaveSlotSelected = new BitmapDrawingEvent();

        /// <summary>
        /// Thumbnails in oldest-first order, kept the same length and order as the slot saver's
        /// children, so a child index picks the matching texture.
        /// </summary>
        private List<Texture2D> saveSlots = new List<Texture2D>();

        void Awake()
        {
            // Called in Awake, so the color menu's items exist before its Start wires their
            // clicks.
            colorDropMenu.Init(config.palette);

            AddListeners();
            drawingToolEngine.backgroundColor = config.backgroundColor;
            // Index 7 matches the entry the color menu marks at start, so config.palette needs at
            // least eight colors.
            drawingToolEngine.brushColor = config.palette[7];
            drawingToolEngine.brushSize = config.brushSizes[0];
            drawingToolEngine.undoLevels = config.undoLevels;
            drawingToolEngine.textureWidth = config.textureWidth;
            drawingToolEngine.textureHeight = config.textureHeight;

            // The slot row stays hidden until the first drawing is saved.
            if (bitmapDrawingToolSlotSaver != null)
                bitmapDrawingToolSlotSaver.gameObject.SetActive(false);
        }

        private void HandleColorDropMenuItemSelected(int index)
        {
            // The menu is built in palette order, so the item index is also the palette index.
            drawingToolEngine.brushColor = config.palette[index];
        }

        private void HandleBrushSizeDropMenuItemSelected(int index)
        {
            // The menu index is used directly as an index into config.brushSizes.
            drawingToolEngine.brushSize = config.brushSizes[index];
        }

        private void HandleTrashButtonPress()
        {
            ClearDrawing();
        }

        public void ClearDrawing()
        {
            drawingToolEngine.Clear();
        }

        private void HandleUndoButtonPress()
        {
            drawingToolEngine.Undo();
        }

        private void HandleUndoStatusChanged()
        {
            // Called from the engine's UndoStatusChanged event, so the button tracks whether any
            // undo step is left.
            undoButton.interactable = drawingToolEngine.CanUndo;
        }

        private void HandleCloseButtonPress()
        {
            CloseEvent.Invoke();
        }

        private void HandleDoneButtonPress()
        {
            // The thumbnail is stored and SaveSlotSelected fires before DoneEvent.
            AddNewDrawingToSaveSlot(drawingToolEngine.TextureImageToDraw);

            DoneEvent.Invoke(drawingToolEngine.TextureImageToDraw);
        }

        private void AddNewDrawingToSaveSlot(Texture2D newDrawing)
        {
            // With the default config this scales a 512x512 drawing down to 100x100.
            Texture2D downsampledDrawing = ScaleTexture(drawingToolEngine.TextureImageToDraw, config.saveSlotTextureWidth, config.saveSlotTextureHeight);

            if (config.saveSlots > 0 && bitmapDrawingToolSlotSaver != null)
            {
                bitmapDrawingToolSlotSaver.gameObject.SetActive(true);

                // At the cap the oldest thumbnail is dropped, just as the saver removes child 0,
                // so the list and the children stay aligned.
                if (saveSlots.Count == config.saveSlots)
                {
                    saveSlots.RemoveAt(0);
                }

                saveSlots.Add(downsampledDrawing);

                bitmapDrawingToolSlotSaver.AddItem(downsampledDrawing, config.saveSlots);
            }

            // This fires with the new thumbnail even when there is no slot row or saveSlots is
            // zero.
            SaveSlotSelected.Invoke(downsampledDrawing);
        }

        private void HandleBitmapDrawingToolSaveSlotSelected(int index)
        {
            // The index comes from the saver's child order, which matches saveSlots.
            SaveSlotSelected.Invoke(saveSlots[index]);
        }

        /// <summary>
        /// Resamples source into a new mipmapped texture of the target size. Each target pixel is
        /// sampled bilinearly at its normalized corner coordinate, which needs a readable source.
        /// Pixel px maps to column px % targetWidth and row floor(px / targetWidth). For a 100-wide
        /// target, px 250 is column 50, row 2, sampled at u 0.5, v 0.02.
        /// </summary>
        Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
        {
            Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);

            // Reading mip level 0 only yields an array of the right size; every entry is
            // overwritten below.
            Color[] rpixels = result.GetPixels(0);
            float incX = (1.0f / targetWidth);
            float incY = (1.0f / targetHeight);

            for (int px = 0; px < rpixels.Length; px++)
            {
                rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth),
                                            incY * (Mathf.Floor(px / (float)targetWidth)));
            }

            result.SetPixels(rpixels, 0);
            // Apply uploads the pixels and, by default, rebuilds the lower mip levels from level
            // 0.
            result.Apply();
            return result;
        }

        private void AddListeners()
        {
            brushSizeDropMenu.ItemSelected.AddListener(HandleBrushSizeDropMenuItemSelected);
            colorDropMenu.ItemSelected.AddListener(HandleColorDropMenuItemSelected);
            trashButton.onClick.AddListener(HandleTrashButtonPress);
            undoButton.onClick.AddListener(HandleUndoButtonPress);
            doneButton.onClick.AddListener(HandleDoneButtonPress);
            closeButton.onClick.AddListener(HandleCloseButtonPress);
            drawingToolEngine.UndoStatusChanged.AddListener(HandleUndoStatusChanged);

            // The slot saver is optional, so it is null-checked here and in RemoveListeners.
            if (bitmapDrawingToolSlotSaver != null)
                bitmapDrawingToolSlotSaver.BitmapDrawingToolSaveSlotSelected.AddListener(HandleBitmapDrawingToolSaveSlotSelected);
        }

        private void RemoveListeners()
        {
            brushSizeDropMenu.ItemSelected.RemoveListener(HandleBrushSizeDropMenuItemSelected);
            colorDropMenu.ItemSelected.RemoveListener(HandleColorDropMenuItemSelected);
            trashButton.onClick.RemoveListener(HandleTrashButtonPress);
            undoButton.onClick.RemoveListener(HandleUndoButtonPress);
            doneButton.onClick.RemoveListener(HandleDoneButtonPress);
            closeButton.onClick.RemoveListener(HandleCloseButtonPress);
            drawingToolEngine.UndoStatusChanged.RemoveListener(HandleUndoStatusChanged);

            if (bitmapDrawingToolSlotSaver != null)
                bitmapDrawingToolSlotSaver.BitmapDrawingToolSaveSlotSelected.RemoveListener(HandleBitmapDrawingToolSaveSlotSelected);
        }

        /// <summary>
        /// Mirrors AddListeners, so no handler of this destroyed object stays registered on the
        /// menus, buttons or engine.
        /// </summary>
        private void OnDestroy()
        {
            RemoveListeners();
        }
    }
}
