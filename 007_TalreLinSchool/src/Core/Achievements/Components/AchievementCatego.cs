/*
 * Checks whether the shapes laid out in the scene form an expected grid of categories.
 * ExtractColumnsData groups unparented PersoShapeBase objects into columns by x position and sorts
 * each column by y. Evaluate compares that grid cell by cell with the serialized columns through
 * AreCompatible. PullState goes the other way, overwriting the serialized columns with the current
 * layout so an expected grid can be captured from a scene arrangement.
 */
using System;
using System.Collections.Generic;
using TalreLin.School.Core.Tools.PersoShape;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using VALROVIA.Achievements;

namespace TalreLin.School.Core.Achievements.Components
{
    public class AchievementCatego : AchievementComponent, IAchievementEvaluator
    {

        /// <summary>
        /// FormerlySerializedAs keeps data saved under the old field name "values" loading into
        /// columns.
        /// </summary>
        [FormerlySerializedAs("values")][SerializeField] private List<CategoryColumn> columns = new List<CategoryColumn>();

        public bool Evaluate()
        {
            var compareColumns = ExtractColumnsData();

            // A scene with no free shapes never passes, even when no columns are configured.
            if (compareColumns.Count == 0)
                return false;

            if (compareColumns.Count != columns.Count)
                return false;

            for (int c = 0; c < columns.Count; c++)
            {
                // Each column must hold exactly as many shapes as expected rows.
                if (columns[c].rows.Count != compareColumns[c].Count)
                    return false;

                for (int r = 0; r < columns[c].rows.Count; r++)
                {
                    CategorySettings currCategory = columns[c].rows[r];
                    // Both grids are ordered left to right, then bottom to top, so cell [c][r]
                    // lines up on both sides.
                    PersoShapeConfig persoShapeConfig = compareColumns[c][r].GetConfig() as PersoShapeConfig;

                    if (!AreCompatible(persoShapeConfig, currCategory.GetPersoShapeConfig()))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every listed field must be equal; the color is compared on red, green and blue with
        /// exact float equality, and alpha is ignored.
        /// </summary>
        private bool AreCompatible(PersoShapeConfig p, PersoShapeConfig p2)
        {
            if (p.Name != p2.Name)
                return false;
            if (p.Bras != p2.Bras)
                return false;
            if (p.Col.r != p2.Col.r)
                return false;
            if (p.Col.g != p2.Col.g)
                return false;
            if (p.Col.b != p2.Col.b)
                return false;
            if (p.Face != p2.Face)
                return false;
            if (p.Mode != p2.Mode)
                return false;
            if (p.Ruban != p2.Ruban)
                return false;

            return true;
        }

        private static List<List<PersoShapeBase>> ExtractColumnsData()
        {
            var shapes = UnityEngine.Object.FindObjectsOfType<PersoShapeBase>().ToList();
            var result = new List<List<PersoShapeBase>>();
            var currColumn = new List<PersoShapeBase>();
            //remove currently used shapes : they are in the process of being dragged, so their position is changing, they need to be be thrown out
            shapes.RemoveAll(ps => ps.transform.parent != null);

            // Sorting by x lets one left-to-right sweep build the columns.
            shapes = shapes.OrderBy(x => x.transform.position.x).ToList();
            if (shapes.Count == 0)
                return result;

            // A column spans columnWidth from its first shape, not from its nearest neighbour.
            // Example: x = 0, 1.0, 1.5, 3.0 gives columns [0, 1.0] up to 1.2, then [1.5] up to
            // 2.7, then [3.0].
            float columnWidth = 1.2f;
            float currColumnPos = shapes[0].transform.position.x;

            for (int i = 0; i < shapes.Count; i++)
            {
                if (shapes[i].transform.position.x > currColumnPos + columnWidth)
                {
                    currColumnPos = shapes[i].transform.position.x;
                    result.Add(currColumn);
                    currColumn = new List<PersoShapeBase>();
                }
                currColumn.Add(shapes[i]);
            }
            // The loop only closes a column when a new one starts, so the last column is added
            // here.
            result.Add(currColumn);
            currColumn = null;

            for (int i = 0; i < result.Count; i++)
            {
                // Ascending y puts the lowest shape at row 0.
                result[i] = result[i].OrderBy(x => x.transform.position.y).ToList();
            }

            result.RemoveAll(x => x == null);

            return result;
        }

        /// <summary>
        /// Replaces the expected grid with the one currently in the scene.
        /// </summary>
        public void PullState()
        {
            var shapes = ExtractColumnsData();
            columns.Clear();

            for (int i = 0, count = shapes.Count; i < count; i++)
            {
                columns.Add(new CategoryColumn());
                for (int r = 0, rCount = shapes[i].Count; r < rCount; r++)
                {
                    var settings = new CategorySettings();
                    settings.SetPersoShapeConfig(shapes[i][r].GetConfig() as PersoShapeConfig);
                    columns[i].rows.Add(settings);
                }
            }
        }

        /// <summary>
        /// Serializable copy of the PersoShapeConfig fields that AreCompatible compares.
        /// </summary>
        [Serializable]
        public class CategorySettings
        {
            public string Name;
            public bool Bras;
            public bool Face;
            public bool Ruban;
            public string Mode;
            public Color Col;

            /// <summary>
            /// Builds a new config on each call from the stored fields.
            /// </summary>
            public PersoShapeConfig GetPersoShapeConfig()
            {
                return new PersoShapeConfig()
                {
                    Name = this.Name,
                    Bras = this.Bras,
                    Face = this.Face,
                    Ruban = this.Ruban,
                    Mode = this.Mode,
                    Col = this.Col
                };
            }

            public void SetPersoShapeConfig(PersoShapeConfig config)
            {
                Name = config.Name;
                Bras = config.Bras;
                Face = config.Face;
                Ruban = config.Ruban;
                Mode = config.Mode;
                Col = config.Col;
            }
        }

        [Serializable]
        public class CategoryColumn
        {
            /// <summary>
            /// FormerlySerializedAs maps rows saved under "values".
            /// </summary>
            [FormerlySerializedAs("values")] public List<CategorySettings> rows = new List<CategorySettings>();
        }
    }
}
