/*
 * Lays out place-value cubes on a grid and turns grid slots into world positions and bounds.
 * GetCoordinates maps a 1-based cube count to integer grid coordinates, with an axis pattern that
 * depends on the place. GetPosition then splits each coordinate into groups of ten, hundred and so
 * on, and widens the gap between larger groups. CalculateBounds2D reuses GetCoordinates with each
 * entity's enumeration index to pick the cubes that frame the stack, while CalculateBounds wraps
 * every entity position.
 */
using System;
using System.Collections.Generic;
using TalreLin.CameraPerspective.Scripts;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using UnityEngine;

namespace TalreLin.School.Core.Tools.PlaceValueCube.Utilities
{
    public class PlaceValueLayoutUtility
    {
        public static Vector3 GetCoordinates(int count, int place = 0)
        {
            // Count is 1-based: 0 and anything above 10000 throw ArgumentException, so the largest
            // zero-based index handled is 9999.
            if (count == 0 || count > 10000)
            {
                throw new ArgumentException("Invalid count parameter " + count + ": greater than 10000");
            }

            // Zero-based slot index that the digit arithmetic below works on.
            int i = count - 1;
            int x = 0;
            int y = 0;
            int z = 0;
            switch (place)
            {
                // Place 0 fills a 10×10 square in x/y, stacks squares up z by the hundreds digit
                // and shifts each thousand 10 along y; count 1234 gives i = 1233 and the
                // coordinates (3, 13, 2).
                case 0:
                {
                    x = (i >= 10000 ? (i / 10000) * 10 : 0) + (i % (100) / 10);
                    y = (i >= 1000 ? (i / 1000) * 10 : 0) + (i % 10);
                    z = (i >= 100000000 ? (i / 10000000) : 0) + ((i % 1000) / 100);
                    break;
                }
                // Place 3 packs slots in 3×3 layers in y/z and starts a new layer along x every
                // nine slots; count 11 gives i = 10 and (1, 1, 0).
                case 3:
                    x = i / 9;
                    y = i % 3;
                    z = (i / 3) % 3;
                    break;
                // Place 1 runs the units digit along x, tens along z and hundreds up y, shifting
                // each thousand 10 along x; count 57 gives (6, 0, 5).
                case 1:
                {
                    x = (i >= 1000 ? (i / 1000) * 10 : 0) + (i % 10);
                    y = (i % 1000) / 100;
                    z = (i % 100) / 10;
                    break;
                }
                // Place 2 puts hundreds on x, tens on y and units on z, with each thousand shifted
                // 10 along z; count 57 gives (0, 5, 6). Any other place leaves the zero vector.
                case 2:
                {
                    x = (i % 1000) / 100;
                    y = (i % 100) / 10;
                    z = (i >= 1000 ? (i / 1000) * 10 : 0) + (i % 10);
                    break;
                }
            }

            return new Vector3(x, y, z);
        }

        public static Vector3 GetPosition(int count, int place, Vector3 scale, Vector3 spacing)
        {
            return GetPosition(GetCoordinates(count, place), scale, spacing);
        }

        /// <summary>
        /// Walks the coordinate's digits from the highest place down. At each place it takes the
        /// multiple of 10^place per axis, scales it, adds spacing weighted by place + 1 and removes
        /// it; what is left below ten is handled as plain units. Example with (3, 13, 2): the tens
        /// pass adds (0, 10·scale.y·(1 + 2·spacing.y), 0) and leaves (3, 3, 2), which then adds (3,
        /// 3, 2) scaled, times (1 + spacing).
        /// </summary>
        public static Vector3 GetPosition(Vector3 coordinates, Vector3 scale, Vector3 spacing)
        {

            int place;
            Vector3 position = Vector3.zero;
            Vector3 coordinateRemainder;
            Vector3 coordinatesScaled;
            Vector3 coordinatesScale;
            place = PlaceValueUtility.GetMaxPlace(ref coordinates);
            // When there is no digit above the units, the remainder is zeroed and the loop is
            // skipped.
            coordinateRemainder = place > 0 ? coordinates : Vector3.zero;
            coordinatesScaled = Vector3.zero;
            while (place > 0)
            {
                float pow10 = PlaceValueUtility.GetPow10(place);
                coordinatesScaled.x = (int)coordinateRemainder.x / (int)pow10;
                coordinatesScaled.y = (int)coordinateRemainder.y / (int)pow10;
                coordinatesScaled.z = (int)coordinateRemainder.z / (int)pow10;
                coordinatesScale = Vector3.Scale(coordinatesScaled * pow10, scale);
                coordinatesScale += Vector3.Scale(coordinatesScale * (place + 1), spacing);
                position += coordinatesScale;
                coordinates -= (coordinatesScaled * pow10);
                // Truncates to int before % so that the remainder keeps only the lower digits for
                // the next GetMaxPlace call.
                coordinateRemainder.x = (int)coordinateRemainder.x % (int)pow10;
                coordinateRemainder.y = (int)coordinateRemainder.y % (int)pow10;
                coordinateRemainder.z = (int)coordinateRemainder.z % (int)pow10;
                place = PlaceValueUtility.GetMaxPlace(ref coordinateRemainder);
            }

            coordinates = Vector3.Scale(coordinates, scale);
            position += (coordinates + Vector3.Scale(coordinates, spacing));
            return position;
        }

        /// <summary>
        /// Entities are matched to grid slots only by enumeration order: the nth entity is treated
        /// as count n for the given place. Each point is the entity's perspective position pushed
        /// half its depth along z via CameraPerspectiveUtils.TranslateZ, then offset in x/y by
        /// camera z times its lens shift.
        /// </summary>
        public static Bounds CalculateBounds2D(IEnumerable<Entity.PlaceValueCube> entities, int place, Vector3 perspectiveCameraPosition)
        {
            Bounds bounds = new Bounds();
            int entityCount = 0;
            foreach (Entity.PlaceValueCube entity in entities)
            {
                Vector3 coordinate = GetCoordinates(entityCount + 1, place);
                Vector3 exteriorblockDistance = CameraPerspectiveUtils.TranslateZ(entity.TransformPerspective.LensShift, entity.TransformPerspective.Position, entity.size.z * 0.5f);
                exteriorblockDistance += new Vector3(perspectiveCameraPosition.z * entity.TransformPerspective.LensShift.x, perspectiveCameraPosition.z * entity.TransformPerspective.LensShift.y, 0);
                // The first entity seeds the center so the box grows from it, not from the world
                // origin a default Bounds holds. An empty sequence returns that default zero-size
                // box.
                if (entityCount == 0)
                    bounds.center = exteriorblockDistance;
                // Adds only the first slot (0, 0, 0) and the front-layer slots whose x or y ends
                // in 9, the last column or row of a ten.
                if ((coordinate.z == 0 && ((coordinate.x + 1) % (10) == 0 ||
                     (coordinate.y + 1) % (10) == 0)) 
                    || (coordinate.x == 0 && coordinate.y == 0 && coordinate.z == 0))
                {
                    bounds.Encapsulate(exteriorblockDistance);
                }
                entityCount++;

            }
            return bounds;
        }
        /// <summary>
        /// Encapsulates every entity's perspective position, with the first one seeding the center.
        /// </summary>
        public static Bounds CalculateBounds(IEnumerable<Entity.PlaceValueCube> entities, int place)
        {
            Bounds bounds = new Bounds();
            int entityCount = 0;
            foreach (Entity.PlaceValueCube entity in entities)
            {
                Vector3 exteriorblockDistance = entity.TransformPerspective.Position;
            
                if (entityCount == 0)
                    bounds.center = exteriorblockDistance;
                bounds.Encapsulate(exteriorblockDistance);
                entityCount++;
            }
            return bounds;
        }
    }
}
