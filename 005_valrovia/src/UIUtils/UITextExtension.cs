/*
 * Extension methods that locate characters of a UI Text in canvas units. One bounds a character
 * range from freshly generated glyph vertices; the others build a rectangle for every character to
 * hit-test a point or find where a character starts. AnalyseOfText appends a temporary glyph,
 * measures visible glyphs with line numbers, gives whitespace runs rectangles that fill their
 * gaps, widens line-final rectangles, and restores the text. For each run, the private space
 * record is filled by CountSpaces, ComputeCorners and FillNonVisibleRect in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.UIUtils
{
    public static class UITextExtension
    {
        #region Structure of Text analysing

        /// <summary>
        /// Per-character layout of one Text: rects and lineNumbers are indexed like the analysed
        /// string, temporary glyph included, plus scratch state for the whitespace run being
        /// filled.
        /// </summary>
        public class UITextAnalyse
        {
            public class SpaceSequence
            {
                public int nbSpace;

                public int nbTab;

                public float startX;

                public float endX;

                public float minY;

                public float maxY;
            }

            public List<Rect> rects;

            public List<int> lineNumbers;

            public float minimumX = 1000;

            /// <summary>
            /// Average glyph width and height, used to size spaces with no visible neighbour and to
            /// offset lines without glyphs.
            /// </summary>
            public Vector2 meanCharSize = Vector2.zero;

            private SpaceSequence space = new SpaceSequence();

            public void MultiplyByScale(float scaleFactor)
            {
                minimumX *= scaleFactor;
                meanCharSize *= scaleFactor;
                for (int i = 0; i < rects.Count; i++)
                {
                    // Rect is a struct, so it is copied, changed and written back.
                    Rect value = rects[i];
                    value.x *= scaleFactor;
                    value.y *= scaleFactor;
                    value.width *= scaleFactor;
                    value.height *= scaleFactor;
                    rects[i] = value;
                }
            }

            /// <summary>
            /// Returns the index of the first space, tab, CR or LF at or after start, or -1 when
            /// none remain, which ends the run loop.
            /// </summary>
            public int FindNextNonVisibleCharacter(int start, string text)
            {
                for (int i = start; i < text.Length; i++)
                {
                    if (!CharHasARepresentation(text[i]))
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Ends a run at the first visible character or the first character on another line; a
            /// '\n' carries its own line's number, so a run includes it and stops after it. Returns
            /// text.Length when the run reaches the end.
            /// </summary>
            public int FindNextVisibleCharacterOrLineChange(int start, string text)
            {
                int line = lineNumbers[start];
                for (int i = start; i < text.Length; i++)
                {
                    if (CharHasARepresentation(text[i]) || lineNumbers[i] != line)
                    {
                        return i;
                    }
                }
                return text.Length;
            }

            /// <summary>
            /// Counts only spaces and tabs in the inclusive range; CR and LF add no width.
            /// </summary>
            public void CountSpaces(int start, int end, string text)
            {
                space.nbSpace = 0;
                space.nbTab = 0;
                for (int i = start; i <= end; i++)
                {
                    if (text[i] == ' ')
                    {
                        space.nbSpace++;
                    }

                    if (text[i] == '\t')
                    {
                        space.nbTab++;
                    }
                }
            }

            /// <summary>
            /// Sets space.minY and maxY to the vertical extent of the visible glyphs on the given
            /// line. A line with none borrows the next line's bounds, found by recursion, shifted
            /// by twice the mean glyph height.
            /// </summary>
            public void ComputeMinMaxY(int lineNumber, string text)
            {
                // Sentinels; minY still equal to 10000 afterwards means the line had no visible
                // glyph.
                float minY = 10000f;
                float maxY = -10000f;
                int lastLine = 0;
                // The highest line number bounds the recursion below.
                for (int i = 0; i < lineNumbers.Count; i++)
                {
                    if (lineNumbers[i] > lastLine)
                    {
                        lastLine = lineNumbers[i];
                    }
                }
                for (int j = 0; j < text.Length; j++)
                {
                    if (lineNumbers[j] != lineNumber)
                    {
                        continue;
                    }

                    if (CharHasARepresentation(text[j]) && rects[j].y < minY)
                    {
                        minY = rects[j].y;
                    }

                    if (CharHasARepresentation(text[j]) && rects[j].y + rects[j].height > maxY)
                    {
                        maxY = rects[j].y + rects[j].height;
                    }
                }
                if (minY == 10000f)
                {
                    // Past the last line there is nothing to borrow, so space keeps the bounds it
                    // held on entry.
                    if (lineNumber > lastLine)
                    {
                        minY = space.minY + meanCharSize.y * 2f;
                        maxY = space.maxY + meanCharSize.y * 2f;
                        return;
                    }
                    ComputeMinMaxY(lineNumber + 1, text);
                    minY = space.minY + meanCharSize.y * 2f;
                    maxY = space.maxY + meanCharSize.y * 2f;
                }
                space.minY = minY;
                space.maxY = maxY;
            }

            /// <summary>
            /// Fixes the run's horizontal span from its neighbours, then its vertical bounds from
            /// its line; CountSpaces must run first because the fallback width uses its counts.
            /// </summary>
            public void ComputeCorners(int start, int end, string text)
            {
                space.minY = (space.maxY = -1f);
                // A run opening a line starts at the text's leftmost glyph edge; otherwise the
                // preceding character, visible and on the same line, gives the start through its
                // right edge.
                if (start == 0 || lineNumbers[start] != lineNumbers[start - 1])
                {
                    space.startX = minimumX;
                }
                else
                {
                    space.startX = rects[start - 1].x + rects[start - 1].width;
                }
                // With a visible neighbour on the same line the run ends at that neighbour's left
                // edge. Otherwise its width is estimated with a tab as four spaces, so two spaces
                // and a tab at mean width 10 span 60.
                if (end + 1 < text.Length && CharHasARepresentation(text[end + 1]) && lineNumbers[end] == lineNumbers[end + 1])
                {
                    space.endX = rects[end + 1].x;
                }
                else
                {
                    space.endX = space.startX + (space.nbTab * 4 + space.nbSpace) * meanCharSize.x;
                }
                ComputeMinMaxY(lineNumbers[start], text);
            }

            /// <summary>
            /// Splits the run's span into units, one per space and four per tab. For a span of 100
            /// to 160 holding space, space, tab: units is 6, so the spaces get x 100 and 110 with
            /// width 10, and the tab gets x 120 with width 40.
            /// </summary>
            public void FillNonVisibleRect(int start, int end, string text)
            {
                float width = space.endX - space.startX;
                int units = space.nbSpace + space.nbTab * 4;
                int unit = 0;
                for (int i = start; i <= end; i++)
                {
                    Rect value = default(Rect);

                    // units is 0 when the run holds only CR/LF; that guards the division.
                    value.x = ((units <= 0) ? space.startX : (space.startX + width * unit / units));

                    switch (text[i])
                    {
                        case ' ':
                            value.width = width / units;
                            unit++;
                            break;
                        case '\t':
                            value.width = width * 4f / units;
                            unit += 4;
                            break;
                        case '\u000d':
                            value.width = 0f;
                            break;
                        case '\n':
                            // A line feed gets a very wide rect, so points right of the line's end
                            // fall on it.
                            value.width = 10000f;
                            break;
                    }
                    value.y = space.minY;
                    value.height = space.maxY - space.minY;
                    rects[i] = value;
                }
            }

            /// <summary>
            /// Makes the last character of each line very wide, so a point right of a line's end
            /// still matches that line in FindCharacterTouched.
            /// </summary>
            public void ExtendEndOfLineRects()
            {
                for (int i = rects.Count - 1, j = 0; j < i; j++)
                {
                    if (lineNumbers[j] != lineNumbers[j + 1])
                    {
                        Rect value = rects[j];
                        value.width = 10000f;
                        rects[j] = value;
                    }
                }
            }
        }
        #endregion

        #region Public extension methods

        /// <summary>
        /// Returns the bounding box, in canvas units, of the glyphs from start to end inclusive, or
        /// a zero Rect when the text is empty or the range falls outside the generated vertices.
        /// </summary>
        public static Rect GetSubTextLocalRect(this Text _source, int _charStartIndex, int _charEndIndex)
        {
            Rect result = default(Rect);
            string text = _source.text;
            if (!string.IsNullOrEmpty(text))
            {
                TextGenerator textGenerator = new TextGenerator(text.Length);
                Vector2 rect = _source.rectTransform.rect.size;
                textGenerator.Populate(text, _source.GetGenerationSettings(rect));
                int count = text.Length;
                int charStart = Mathf.Clamp(_charStartIndex, 0, text.Length - 1);
                int charEnd = Mathf.Clamp(_charEndIndex, 0, text.Length - 1);
                // Indices are counted over visible glyphs only, as in AnalyseOfVisibleCharacters,
                // so each space, tab, CR or LF before an index shifts it back one; in "a b", index
                // 2 becomes glyph 1, vertices 4 to 7.
                for(int i= 0; i<count; i++)
                {
                    if(!CharHasARepresentation(text[i]))
                    {
                        if(i<_charStartIndex)
                        {
                            charStart--;
                        }
                        if(i<=_charEndIndex)
                        {
                            charEnd--;
                        }
                    }
                }
                // Four vertices per quad; endVertex is the exclusive end.
                int firstVertex = charStart * 4;
                int endVertex = charEnd * 4 + 4;
                if (firstVertex < textGenerator.verts.Count && textGenerator.verts.Count >= endVertex)
                {
                    Vector2 v = textGenerator.verts[firstVertex].position;
                    Vector2 v2 = textGenerator.verts[firstVertex].position;
                    for (int j = firstVertex; j < endVertex; j++)
                    {
                        Vector3 position = textGenerator.verts[j].position;
                        v.x = Mathf.Min(v.x, position.x);
                        v.y = Mathf.Min(v.y, position.y);
                        v2.x = Mathf.Max(v2.x, position.x);
                        v2.y = Mathf.Max(v2.y, position.y);
                    }
                    // Dividing by the canvas scale factor turns generator positions into canvas
                    // units, matching the scaling in the per-character analysis.
                    v /= _source.canvas.scaleFactor;
                    v2 /= _source.canvas.scaleFactor;
                    result.min = v;
                    result.max = v2;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first character whose horizontal midpoint is at or right of the point and
        /// whose rect's lowest y is at or below the point's y. A point left of a glyph's middle
        /// therefore selects that glyph; the text length is returned when none match.
        /// </summary>
        public static int FindCharacterTouched(this Text _source, Vector3 _position)
        {
            UITextAnalyse analyse = AnalyseOfText(_source);
            int length = _source.text.Length;
            for (int i = 0; i < length; i++)
            {
                if (_position.x <= analyse.rects[i].x + analyse.rects[i].width * 0.5f && _position.y >= analyse.rects[i].y)
                {
                    return i;
                }
            }
            return length;
        }
        /// <summary>
        /// Returns the left edge and vertical middle of a character's rect; an out-of-range index
        /// falls back to the last rect, which belongs to the temporary glyph, giving the position
        /// just after the text.
        /// </summary>
        public static Vector2 GetPositionBeforeCharacter(this Text _source, int _whichChar)
        {
            UITextAnalyse analyse = AnalyseOfText(_source);
            if (_whichChar < 0 || _whichChar >= analyse.rects.Count)
            {
                _whichChar = analyse.rects.Count - 1;
            }
            return new Vector2(){x = analyse.rects[_whichChar].x, y = (analyse.rects[_whichChar].y + analyse.rects[_whichChar].height * 0.5f)};
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Lays the text out in the Text's current rect size with a fresh generator each call.
        /// </summary>
        private static IList<UIVertex> GetVertices(Text _source)
        {
            string text = _source.text;
            TextGenerator textGenerator = new TextGenerator(text.Length);
            Vector2 rect = ((_source.rectTransform).rect).size;
            textGenerator.Populate(text, _source.GetGenerationSettings(rect));
            return textGenerator.verts;
        }

        private static UITextAnalyse AnalyseOfText(Text _source)
        {
            string text = _source.text;
            // The temporary glyph gives trailing whitespace a visible neighbour to measure
            // against, ensures at least one glyph for the mean size and supplies the end-of-text
            // position; the original string is put back before returning.
            _source.text += "l";
            UITextAnalyse analyse = AnalyseOfVisibleCharacters(_source);
            CompleteWithInvisibleCharacters(analyse, _source);
            _source.text = text;
            return analyse;
        }

        private static UITextAnalyse AnalyseOfVisibleCharacters(Text _source)
        {
            UITextAnalyse analyse = new UITextAnalyse();
            IList<UIVertex> vertices = GetVertices(_source);
            int length = _source.text.Length;
            analyse.rects = new List<Rect>(length + 1);
            analyse.lineNumbers = new List<int>(length + 1);
            analyse.minimumX = 1000;
            analyse.meanCharSize = Vector2.zero;
            int glyphCount = 0;
            int line = 0;
            // Low start so the first glyphCount is never taken as a wrap.
            float previousX = -1000;
            for (int i = 0; i < length; i++)
            {
                if (CharHasARepresentation(_source.text[i]))
                {
                    // glyphCount indexes quads by visible glyphCount only. Vertices 1 and 3 are opposite
                    // corners; RectFromVertices normalises them with Min/Abs.
                    analyse.rects.Add(RectFromVertices(vertices[glyphCount * 4 + 1], vertices[glyphCount * 4 + 3]));
                    // Vertex 0's x serves as the glyph's left edge for minimumX and wrap
                    // detection.
                    float x = vertices[glyphCount * 4].position.x;
                    analyse.minimumX = Mathf.Min(analyse.minimumX, x);
                    // A glyph left of the previous one means the generator wrapped the line; after
                    // an explicit '\n' the line was already counted and previousX reset.
                    if (x < previousX && i > 1 && _source.text[i - 1] != '\n')
                    {
                        line++;
                    }
                    previousX = x;
                    analyse.meanCharSize.x = analyse.meanCharSize.x + (vertices[glyphCount * 4 + 1].position.x - vertices[glyphCount * 4 + 3].position.x);
                    analyse.meanCharSize.y = analyse.meanCharSize.y + (vertices[glyphCount * 4 + 1].position.y - vertices[glyphCount * 4 + 3].position.y);
                    glyphCount++;
                }
                else
                {
                    analyse.rects.Add(new Rect(0f, 0f, 0f, 0f));
                }
                // The '\n' itself keeps the number of the line it ends.
                analyse.lineNumbers.Add(line);
                if (_source.text[i] == '\n')
                {
                    line++;
                    previousX = -1000;
                }
            }
            // The temporary glyph makes glyphCount at least one, so these divisions are defined.
            analyse.meanCharSize.x = analyse.meanCharSize.x / glyphCount;
            analyse.meanCharSize.y = analyse.meanCharSize.y / glyphCount;
            analyse.MultiplyByScale(1f / _source.canvas.scaleFactor);
            return analyse;
        }

        private static void CompleteWithInvisibleCharacters(UITextAnalyse _analyse, Text _source)
        {

            int start = 0;
            // end starts at -1, so the first search begins at index 0 and each later search starts
            // just past the previous run.
            int end = -1;
            while ((start = _analyse.FindNextNonVisibleCharacter(end + 1, _source.text)) >= 0)
            {
                end = _analyse.FindNextVisibleCharacterOrLineChange(start, _source.text) - 1;
                _analyse.CountSpaces(start, end, _source.text);
                _analyse.ComputeCorners(start, end, _source.text);
                _analyse.FillNonVisibleRect(start, end, _source.text);
            }
            _analyse.ExtendEndOfLineRects();
        }

        /// <summary>
        /// Only space, tab, LF and CR count as invisible; any other character, even other
        /// whitespace, is treated as having a glyph quad.
        /// </summary>
        private static bool CharHasARepresentation(char c)
        {
            return c != ' ' && c != '\t' && c != '\n' && c != '\r';
        }

        /// <summary>
        /// Normalises two opposite corners into a Rect with non-negative width and height, whatever
        /// their order.
        /// </summary>
        private static Rect RectFromVertices(UIVertex v1, UIVertex v2)
        {
            return new Rect(Mathf.Min(v1.position.x, v2.position.x), Mathf.Min(v1.position.y, v2.position.y), Mathf.Abs(v2.position.x - v1.position.x), Mathf.Abs(v2.position.y - v1.position.y));
        }
        #endregion
    }
}
