/*
 * Builds a centred grid of pegs on Awake and turns clicks into elastics: Tap hooks the clicked peg
 * onto the open elastic or closes it, and Hook puts a GeoPoint under the peg. Open and closed
 * elastics sit in one list. GetGeoBoardDataFromBoard exports only the closed ones, each with a
 * shape from GetGeometryType. SetGeoBoardData takes every elastic off and rebuilds the saved ones,
 * already closed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VALROVIA.GeometryBoard
{
    /// <summary>
    /// The geoboard: a grid of pegs. Tapping pegs in turn stretches an elastic round them, and
    /// tapping its first peg again closes it into a shape.
    /// </summary>
    public class GeometryBoardMain : MonoBehaviour, IPointerClickHandler
    {
        private class Elastic
        {
            /// <summary>
            /// These are parallel lists. Hook adds a peg and its GeoPoint together, so index i of
            /// each belongs together, and SetGeoBoardData relies on this to unhook them in pairs.
            /// </summary>
            public readonly List<GeometryBoardPoint> pegs = new List<GeometryBoardPoint>();
            public readonly List<GeometryBoardGeoPoint> geoPoints = new List<GeometryBoardGeoPoint>();
            public bool closed;
        }

        [SerializeField] private GeometryBoardPoint pointPrefab;
        [SerializeField] private GeometryBoardGeoPoint geoPointPrefab;
        [SerializeField] private int columns = 5;
        [SerializeField] private int rows = 5;
        [SerializeField] private float spacing = 100f;
        [SerializeField] private MapMode mapMode;

        private readonly Dictionary<GeoCoordinate, GeometryBoardPoint> points = new Dictionary<GeoCoordinate, GeometryBoardPoint>();
        private readonly List<Elastic> elastics = new List<Elastic>();
        private List<StickerData> stickers = new List<StickerData>();
        /// <summary>
        /// The elastic being stretched, or null when the next tap starts a new one.
        /// </summary>
        private Elastic current;

        private void Awake()
        {
            // Pegs are centred on the board's origin: with 5 columns and spacing 100, x runs 0 to
            // 4 and lands at -200, -100, 0, 100 and 200.
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < columns; x++)
                {
                    var coord = new GeoCoordinate(x, y);
                    var point = Instantiate(pointPrefab, transform);
                    point.name = "Point" + coord;
                    ((RectTransform)point.transform).anchoredPosition = new Vector2((x - (columns - 1) * 0.5f) * spacing, (y - (rows - 1) * 0.5f) * spacing);
                    point.Init(coord);
                    point.SetBoardCoordinate(coord);
                    points.Add(coord, point);
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            var hit = eventData.pointerCurrentRaycast.gameObject;
            // GetComponentInParent lets a click on a peg's child, such as a GeoPoint hooked under
            // it, count as a click on that peg.
            var peg = hit != null ? hit.GetComponentInParent<GeometryBoardPoint>() : null;
            if (peg != null)
            {
                Tap(peg);
            }
        }

        private void Tap(GeometryBoardPoint _peg)
        {
            if (current == null)
            {
                current = new Elastic();
                elastics.Add(current);
            }
            // Closing needs at least three pegs and a tap on the first one. A tap on the first peg
            // of a shorter elastic falls through to the Contains check below and is ignored.
            if (current.pegs.Count >= 3 && _peg == current.pegs[0])
            {
                current.closed = true;
                current.pegs.ForEach(p => p.PlayWave());
                current = null;
            }
            else if (!current.pegs.Contains(_peg))
            {
                // A peg already on the open elastic is not hooked again, so an elastic's pegs are
                // distinct.
                Hook(current, _peg);
            }
        }

        private void Hook(Elastic _elastic, GeometryBoardPoint _peg)
        {
            var geoPoint = Instantiate(geoPointPrefab, _peg.transform);
            geoPoint.name = "GeoPoint";
            _elastic.pegs.Add(_peg);
            _elastic.geoPoints.Add(geoPoint);
            _peg.AddTouchedPoint(geoPoint);
        }

        /// <summary>
        /// The board as it is: its map mode, its stickers and its closed elastics with their shapes.
        /// </summary>
        public GeometryBoardData GetGeoBoardDataFromBoard()
        {
            var data = new GeometryBoardData { mapMode = mapMode, stickerDatas = new List<StickerData>(stickers) };
            foreach (var elastic in elastics.Where(e => e.closed))
            {
                var coordinates = elastic.pegs.Select(p => p.CurrentCoordinate).ToList();
                data.elasticDatas.Add(new GeometryBoardData.ElasticData { geometryType = GetGeometryType(coordinates), coordinates = coordinates });
            }
            return data;
        }

        /// <summary>
        /// Takes every elastic off and puts the given board's map mode, stickers and elastics on.
        /// </summary>
        public void SetGeoBoardData(GeometryBoardData _data)
        {
            foreach (var elastic in elastics)
            {
                for (int i = 0; i < elastic.pegs.Count; i++)
                {
                    elastic.pegs[i].RemoveTouchedPoint(elastic.geoPoints[i]);
                    Destroy(elastic.geoPoints[i].gameObject);
                }
            }
            elastics.Clear();
            // The open elastic was in elastics too, so it is gone and the next tap starts a new
            // one.
            current = null;
            mapMode = _data.mapMode;
            stickers = new List<StickerData>(_data.stickerDatas);
            foreach (var elasticData in _data.elasticDatas)
            {
                var elastic = new Elastic { closed = true };
                // Coordinates outside this board's grid are skipped, so an elastic saved on a
                // larger board comes back with fewer pegs.
                foreach (var coord in elasticData.coordinates.Where(points.ContainsKey))
                {
                    Hook(elastic, points[coord]);
                }
                elastics.Add(elastic);
            }
        }

        /// <summary>
        /// Three pegs make a triangle; four with right angles a rectangle, a square when its sides are
        /// equal, else a quadrilateral; more a polygon.
        /// </summary>
        private static GeometryTypes GetGeometryType(List<GeoCoordinate> _c)
        {
            if (_c.Count == 3)
            {
                return GeometryTypes.Triangle;
            }
            if (_c.Count > 4)
            {
                return GeometryTypes.Polygon;
            }
            // With four pegs, side i runs from peg i to peg i+1, wrapping back to peg 0. For
            // (0,0),(2,0),(2,2),(0,2) the sides are (2,0),(0,2),(-2,0),(0,-2).
            var sides = Enumerable.Range(0, 4).Select(i => new Vector2Int(_c[(i + 1) % 4].x - _c[i].x, _c[(i + 1) % 4].y - _c[i].y)).ToList();
            // A zero dot product between each side and the next means every corner is a right
            // angle.
            bool right = Enumerable.Range(0, 4).All(i => sides[i].x * sides[(i + 1) % 4].x + sides[i].y * sides[(i + 1) % 4].y == 0);
            if (!right)
            {
                return GeometryTypes.Quadrilateral;
            }
            // Compares the squared lengths of two adjacent sides. The example above gives 4 and 4,
            // a Square, while (0,0),(3,0),(3,1),(0,1) gives 9 and 1, a Rectangle.
            return sides[0].x * sides[0].x + sides[0].y * sides[0].y == sides[1].x * sides[1].x + sides[1].y * sides[1].y ? GeometryTypes.Square : GeometryTypes.Rectangle;
        }
    }
}
