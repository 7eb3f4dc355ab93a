/*
 * Editor-created asset holding the drawing tool's settings: brush sizes, palette, background
 * color, undo depth, save-slot count, and sizes for the full drawing texture and its save-slot
 * thumbnail. BitmapDrawingToolUI reads every field.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Tools.BitmapDrawing.Config
{
    [CreateAssetMenu(fileName = "BitmapDrawingToolConfig", menuName = "TalreLin/School/DrawingTool/BitmapDrawingToolConfig", order = 1)]
    public class BitmapDrawingToolConfig : ScriptableObject
    {
        public List<float> brushSizes;
        public List<Color> palette;
        public Color backgroundColor;
        public int undoLevels = 3;
        public int saveSlots = 5;
        public int textureWidth = 512;
        public int textureHeight = 512;
        public int saveSlotTextureWidth = 100;
        public int saveSlotTextureHeight = 100;
    }
}
