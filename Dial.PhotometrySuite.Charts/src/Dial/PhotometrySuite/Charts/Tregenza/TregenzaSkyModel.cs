/*
 * Builds a fixed set of 145 sky directions arranged in eight rings of constant theta, running from
 * a single point at theta 0 out to a ring at 84 degrees, and a 258-triangle mesh that joins each
 * pair of neighbouring rings. Create checks the caller's transmission values and hands them to the
 * private constructor. The constructor fills the direction array with GetDirections and then
 * builds the mesh with Triangulate, which uses indices into that array. The ring sizes, theta
 * angles, values, directions and mesh are exposed through get-only properties that return the
 * internal arrays and list themselves; nothing is copied or recomputed after construction.
 */
using System;
using System.Collections.Generic;
using Dial.PhotometrySuite.Core.MathFunctions;

// ReSharper disable once CheckNamespace
namespace Dial.PhotometrySuite.Charts.Tregenza
{
    /// <summary>
    /// Represents the directions of the tregenza sky model
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class TregenzaSkyModel
    {
        // -- const ------------------------------------------------------------------------------

        /// <summary>
        /// The numbers of sample points in phi direction per circe
        /// </summary>
        private readonly int[] _numPhi = { 1, 6, 12, 18, 24, 24, 30, 30 };

        /// <summary>
        /// The numbers of sample points in theta direction in degrees
        /// </summary>
        private readonly double[] _thetaInDegree = { 0.0, 12.0, 24.0, 36.0, 48.0, 60.0, 72.0, 84.0 };

        /// <summary>
        /// The transmission values
        /// </summary>
        private readonly double[] _transmissionValues;

        /// <summary>
        /// List of Triangles which represents the grid points.
        /// </summary>
        private readonly List<Triangle3D> _mesh = new List<Triangle3D>(258);

        /// <summary>
        /// Tregenza sky model directions
        /// </summary>
        private readonly Vector3D[] _directions = new Vector3D[145];

        /// <summary>
        /// The tregenza sky model
        /// </summary>
        /// <param name="transmissionValues"></param>
        private TregenzaSkyModel(double[] transmissionValues)
        {
            // The only call to this private constructor is in Create, which has already ensured
            // the array is non-null and holds exactly 145 entries. The array reference is stored,
            // not copied, so later writes by the caller, or through TransmissionValues, change the
            // model's values. GetDirections must run before Triangulate, because every Triangle3D
            // is built from indices into _directions and is handed that array.
            _transmissionValues = transmissionValues;

            // construct the directions of the sky model
            GetDirections();

            // triangulate
            Triangulate();
        }

        /// <summary>
        /// Factory
        /// </summary>
        /// <param name="transmissionValues"></param>
        /// <returns></returns>
        // ReSharper disable once InconsistentNaming
        public static TregenzaSkyModel Create(double[] transmissionValues)
        {
            // ReSharper disable once InvertIf
            if (transmissionValues == null)
            {
                // Null is rejected before the length check, which would otherwise fail with a
                // NullReferenceException when reading transmissionValues.Length.
                throw new ArgumentNullException(nameof(transmissionValues));
            }

            // 145 is the sum of the ring sizes in _numPhi (1 + 6 + 12 + 18 + 24 + 24 + 30 + 30)
            // and the size of _directions, so the count of values equals the count of directions.
            // Any other length, including an empty array, is rejected.
            if (transmissionValues.Length != 145)
            {
                // nameof on a member access yields only the last name, so the exception reports
                // its parameter name as "Length", not "transmissionValues".
                throw new ArgumentOutOfRangeException(nameof(transmissionValues.Length));
            }

            // All work happens during construction, so the returned model already holds its 145
            // directions and 258 triangles.
            return new TregenzaSkyModel(transmissionValues);
        }

        /// <summary>
        /// Number of directions in phi direction 
        /// </summary>
        public int[] PhiPerCircle
        {
            // Returns the internal array itself. Writing into it after construction changes the
            // reported ring sizes but not Directions or Mesh, which were built once from the
            // values present at construction.
            get { return _numPhi; }
        }

        /// <summary>
        /// Theta angles
        /// </summary>
        public double[] ThetaAngles
        {
            // One value in degrees per ring, 12 degrees apart from 0 to 84. As with PhiPerCircle,
            // this is the internal array, and edits to it do not rebuild Directions.
            get { return _thetaInDegree; }
        }

        /// <summary>
        /// Transmission values
        /// </summary>
        public double[] TransmissionValues
        {
            // This is the same array instance that was passed to Create. Its length is 145, equal
            // to the length of Directions.
            get { return _transmissionValues; }
        }

        /// <summary>
        /// List of the triangles
        /// </summary>
        public List<Triangle3D> Mesh
        {
            // The live list is returned, so callers can add, remove or replace triangles and
            // affect every later reader. After construction it holds 258 entries, the capacity it
            // was created with.
            get { return _mesh; }
        }

        /// <summary>
        /// Directions
        /// </summary>
        public Vector3D[] Directions
        {
            // Entries are filled in ring order. Index 0 is the theta 0 point, 1 to 6 the 12 degree
            // ring, 7 to 18 the 24 degree ring, 19 to 36, 37 to 60, 61 to 84 and 85 to 114 the
            // next rings, and 115 to 144 the 84 degree ring. The index triples in Triangulate rely
            // on exactly this numbering.
            get { return _directions; }
        }

        /// <summary>
        /// Get the directions which represents the angles of the sky model
        /// </summary>
        private void GetDirections()
        {
            // k is the flat write position into _directions across all rings. It ends at 145,
            // exactly the array size, because the ring sizes sum to 145; a larger ring size in
            // _numPhi would run past the end of the array.
            int k = 0;
            // j indexes _numPhi and _thetaInDegree together, so both arrays must keep the same
            // length of eight. The azimuth step dp is 360 divided by the ring size: 360, 60, 30,
            // 20, 15, 15, 12 and 12 degrees for the eight rings.
            for (int j = 0; j < _thetaInDegree.Length; j++)
            {
                // NOTE: The apex should be a single spot
                // delta angle
                var dp = 360.0 / _numPhi[j];

                // On the first ring only i = 0 runs, so the apex gets p = 0 and its step of 360
                // degrees is never applied, giving the single point at theta 0. On the 24 degree
                // ring (j = 2, 12 points), dp = 30 and p takes 0, 30, ..., 330.
                for (int i = 0; i < _numPhi[j]; i++)
                {
                    // p stays below 360 because i is less than the ring size. For example, for j =
                    // 3 the 18 points get p = 0, 20, ..., 340 and land at indices 19 to 36.
                    var p = i*dp;

                    // NOTE: The tregenza model uses counter clockwise angles starting from y axis (north) 
                    _directions[k] = new Vector3D(-p.ToRadian(), _thetaInDegree[j].ToRadian());
                    // The azimuth is negated before conversion, as the note above describes, and
                    // both angles pass through ToRadian. k advances only after the write, so the
                    // first point of each ring directly follows the last point of the previous
                    // ring.
                    k++;
                }
            }
        }

        /// <summary>
        /// Generate a mesh from the directions
        /// </summary>
        private void Triangulate()
        {
            // The cap fans six triangles out from the apex at index 0 to the 6-point ring at
            // indices 1 to 6. It steps down the ring from 1 through 6, 5, 4, 3 and 2, then closes
            // back at 1. Every triangle receives the same _directions array, which is why this
            // method must run after GetDirections.
            _mesh.Add(new Triangle3D(0, 1, 6, _directions));
            _mesh.Add(new Triangle3D(0, 6, 5, _directions));
            _mesh.Add(new Triangle3D(0, 5, 4, _directions));
            _mesh.Add(new Triangle3D(0, 4, 3, _directions));
            _mesh.Add(new Triangle3D(0, 3, 2, _directions));
            _mesh.Add(new Triangle3D(0, 2, 1, _directions));
            // Each band between two rings gets as many triangles as the two rings have points
            // together; here 6 + 12 = 18. The walk starts at the first point of each ring (1 and
            // 7) and jumps to the last point of the outer ring (18). It then descends through both
            // rings and ends with the triangles that close on 1, 8 and 7.
            _mesh.Add(new Triangle3D(1, 7, 18, _directions));
            _mesh.Add(new Triangle3D(1, 18, 6, _directions));
            _mesh.Add(new Triangle3D(6, 18, 17, _directions));
            _mesh.Add(new Triangle3D(6, 17, 16, _directions));
            _mesh.Add(new Triangle3D(6, 16, 5, _directions));
            _mesh.Add(new Triangle3D(5, 16, 15, _directions));
            _mesh.Add(new Triangle3D(5, 15, 14, _directions));
            _mesh.Add(new Triangle3D(5, 14, 4, _directions));
            _mesh.Add(new Triangle3D(4, 14, 13, _directions));
            _mesh.Add(new Triangle3D(4, 13, 12, _directions));
            _mesh.Add(new Triangle3D(4, 12, 3, _directions));
            _mesh.Add(new Triangle3D(3, 12, 11, _directions));
            _mesh.Add(new Triangle3D(3, 11, 10, _directions));
            _mesh.Add(new Triangle3D(3, 10, 2, _directions));
            _mesh.Add(new Triangle3D(2, 10, 9, _directions));
            _mesh.Add(new Triangle3D(2, 9, 8, _directions));
            _mesh.Add(new Triangle3D(2, 8, 1, _directions));
            _mesh.Add(new Triangle3D(1, 8, 7, _directions));
            // This band joins the 12-point ring (7 to 18) to the 18-point ring (19 to 36), giving
            // 12 + 18 = 30 triangles. It follows the same descending walk, starting at 7 and 19
            // and wrapping through 36.
            _mesh.Add(new Triangle3D(7, 19, 36, _directions));
            _mesh.Add(new Triangle3D(7, 36, 18, _directions));
            _mesh.Add(new Triangle3D(18, 36, 35, _directions));
            _mesh.Add(new Triangle3D(18, 35, 17, _directions));
            _mesh.Add(new Triangle3D(17, 35, 34, _directions));
            _mesh.Add(new Triangle3D(17, 34, 33, _directions));
            _mesh.Add(new Triangle3D(17, 33, 16, _directions));
            _mesh.Add(new Triangle3D(16, 33, 32, _directions));
            _mesh.Add(new Triangle3D(16, 32, 15, _directions));
            _mesh.Add(new Triangle3D(15, 32, 31, _directions));
            _mesh.Add(new Triangle3D(15, 31, 30, _directions));
            _mesh.Add(new Triangle3D(15, 30, 14, _directions));
            _mesh.Add(new Triangle3D(14, 30, 29, _directions));
            _mesh.Add(new Triangle3D(14, 29, 13, _directions));
            _mesh.Add(new Triangle3D(13, 29, 28, _directions));
            _mesh.Add(new Triangle3D(13, 28, 27, _directions));
            _mesh.Add(new Triangle3D(13, 27, 12, _directions));
            _mesh.Add(new Triangle3D(12, 27, 26, _directions));
            _mesh.Add(new Triangle3D(12, 26, 11, _directions));
            _mesh.Add(new Triangle3D(11, 26, 25, _directions));
            _mesh.Add(new Triangle3D(11, 25, 24, _directions));
            _mesh.Add(new Triangle3D(11, 24, 10, _directions));
            _mesh.Add(new Triangle3D(10, 24, 23, _directions));
            _mesh.Add(new Triangle3D(10, 23, 22, _directions));
            _mesh.Add(new Triangle3D(10, 22, 9, _directions));
            _mesh.Add(new Triangle3D(9, 22, 21, _directions));
            _mesh.Add(new Triangle3D(9, 21, 8, _directions));
            _mesh.Add(new Triangle3D(8, 21, 20, _directions));
            _mesh.Add(new Triangle3D(8, 20, 7, _directions));
            _mesh.Add(new Triangle3D(7, 20, 19, _directions));
            // This band joins the 18-point ring (19 to 36) to the 24-point ring (37 to 60), giving
            // 18 + 24 = 42 triangles. It starts at 19 and 37 and wraps through 60.
            _mesh.Add(new Triangle3D(19, 37, 60, _directions));
            _mesh.Add(new Triangle3D(19, 60, 36, _directions));
            _mesh.Add(new Triangle3D(36, 60, 59, _directions));
            _mesh.Add(new Triangle3D(36, 59, 35, _directions));
            _mesh.Add(new Triangle3D(35, 59, 58, _directions));
            _mesh.Add(new Triangle3D(35, 58, 34, _directions));
            _mesh.Add(new Triangle3D(34, 58, 57, _directions));
            _mesh.Add(new Triangle3D(34, 57, 56, _directions));
            _mesh.Add(new Triangle3D(34, 56, 33, _directions));
            _mesh.Add(new Triangle3D(33, 56, 55, _directions));
            _mesh.Add(new Triangle3D(33, 55, 32, _directions));
            _mesh.Add(new Triangle3D(32, 55, 54, _directions));
            _mesh.Add(new Triangle3D(32, 54, 53, _directions));
            _mesh.Add(new Triangle3D(32, 53, 31, _directions));
            _mesh.Add(new Triangle3D(31, 53, 52, _directions));
            _mesh.Add(new Triangle3D(31, 52, 30, _directions));
            _mesh.Add(new Triangle3D(30, 52, 51, _directions));
            _mesh.Add(new Triangle3D(30, 51, 29, _directions));
            _mesh.Add(new Triangle3D(29, 51, 50, _directions));
            _mesh.Add(new Triangle3D(29, 50, 49, _directions));
            _mesh.Add(new Triangle3D(29, 49, 28, _directions));
            _mesh.Add(new Triangle3D(28, 49, 48, _directions));
            _mesh.Add(new Triangle3D(28, 48, 27, _directions));
            _mesh.Add(new Triangle3D(27, 48, 47, _directions));
            _mesh.Add(new Triangle3D(27, 47, 26, _directions));
            _mesh.Add(new Triangle3D(26, 47, 46, _directions));
            _mesh.Add(new Triangle3D(26, 46, 25, _directions));
            _mesh.Add(new Triangle3D(25, 46, 45, _directions));
            _mesh.Add(new Triangle3D(25, 45, 24, _directions));
            _mesh.Add(new Triangle3D(24, 45, 44, _directions));
            _mesh.Add(new Triangle3D(24, 44, 43, _directions));
            _mesh.Add(new Triangle3D(24, 43, 23, _directions));
            _mesh.Add(new Triangle3D(23, 43, 42, _directions));
            _mesh.Add(new Triangle3D(23, 42, 22, _directions));
            _mesh.Add(new Triangle3D(22, 42, 41, _directions));
            _mesh.Add(new Triangle3D(22, 41, 40, _directions));
            _mesh.Add(new Triangle3D(22, 40, 21, _directions));
            _mesh.Add(new Triangle3D(21, 40, 39, _directions));
            _mesh.Add(new Triangle3D(21, 39, 20, _directions));
            _mesh.Add(new Triangle3D(20, 39, 38, _directions));
            _mesh.Add(new Triangle3D(20, 38, 19, _directions));
            _mesh.Add(new Triangle3D(19, 38, 37, _directions));
            // This band lies between two 24-point rings, 37 to 60 and 61 to 84, giving 24 + 24 =
            // 48 triangles. Inner and outer points are not paired index for index here; 84 and 73
            // each appear in four consecutive triangles. Any change must keep each edge shared by
            // exactly the triangles on either side of it.
            _mesh.Add(new Triangle3D(37, 61, 84, _directions));
            _mesh.Add(new Triangle3D(37, 84, 60, _directions));
            _mesh.Add(new Triangle3D(60, 84, 59, _directions));
            _mesh.Add(new Triangle3D(59, 84, 83, _directions));
            _mesh.Add(new Triangle3D(59, 83, 58, _directions));
            _mesh.Add(new Triangle3D(58, 83, 82, _directions));
            _mesh.Add(new Triangle3D(58, 82, 57, _directions));
            _mesh.Add(new Triangle3D(57, 82, 81, _directions));
            _mesh.Add(new Triangle3D(57, 81, 56, _directions));
            _mesh.Add(new Triangle3D(56, 81, 80, _directions));
            _mesh.Add(new Triangle3D(56, 80, 55, _directions));
            _mesh.Add(new Triangle3D(55, 80, 79, _directions));
            _mesh.Add(new Triangle3D(55, 79, 54, _directions));
            _mesh.Add(new Triangle3D(54, 79, 78, _directions));
            _mesh.Add(new Triangle3D(54, 78, 53, _directions));
            _mesh.Add(new Triangle3D(53, 78, 77, _directions));
            _mesh.Add(new Triangle3D(53, 77, 52, _directions));
            _mesh.Add(new Triangle3D(52, 77, 76, _directions));
            _mesh.Add(new Triangle3D(52, 76, 75, _directions));
            _mesh.Add(new Triangle3D(52, 75, 51, _directions));
            _mesh.Add(new Triangle3D(51, 75, 74, _directions));
            _mesh.Add(new Triangle3D(51, 74, 50, _directions));
            _mesh.Add(new Triangle3D(50, 74, 73, _directions));
            _mesh.Add(new Triangle3D(50, 73, 49, _directions));
            _mesh.Add(new Triangle3D(49, 73, 48, _directions));
            _mesh.Add(new Triangle3D(48, 73, 72, _directions));
            _mesh.Add(new Triangle3D(48, 72, 47, _directions));
            _mesh.Add(new Triangle3D(47, 72, 71, _directions));
            _mesh.Add(new Triangle3D(47, 71, 46, _directions));
            _mesh.Add(new Triangle3D(46, 71, 70, _directions));
            _mesh.Add(new Triangle3D(46, 70, 45, _directions));
            _mesh.Add(new Triangle3D(45, 70, 69, _directions));
            _mesh.Add(new Triangle3D(45, 69, 44, _directions));
            _mesh.Add(new Triangle3D(44, 69, 68, _directions));
            _mesh.Add(new Triangle3D(44, 68, 43, _directions));
            _mesh.Add(new Triangle3D(43, 68, 67, _directions));
            _mesh.Add(new Triangle3D(43, 67, 42, _directions));
            _mesh.Add(new Triangle3D(42, 67, 66, _directions));
            _mesh.Add(new Triangle3D(42, 66, 41, _directions));
            _mesh.Add(new Triangle3D(41, 66, 65, _directions));
            _mesh.Add(new Triangle3D(41, 65, 40, _directions));
            _mesh.Add(new Triangle3D(40, 65, 64, _directions));
            _mesh.Add(new Triangle3D(40, 64, 63, _directions));
            _mesh.Add(new Triangle3D(40, 63, 39, _directions));
            _mesh.Add(new Triangle3D(39, 63, 62, _directions));
            _mesh.Add(new Triangle3D(39, 62, 38, _directions));
            _mesh.Add(new Triangle3D(38, 62, 61, _directions));
            _mesh.Add(new Triangle3D(38, 61, 37, _directions));
            // This band joins the 24-point ring (61 to 84) to the 30-point ring (85 to 114),
            // giving 24 + 30 = 54 triangles. It starts at 61 and 85 and wraps through 114.
            _mesh.Add(new Triangle3D(61, 85, 114, _directions));
            _mesh.Add(new Triangle3D(61, 114, 84, _directions));
            _mesh.Add(new Triangle3D(84, 114, 113, _directions));
            _mesh.Add(new Triangle3D(84, 113, 83, _directions));
            _mesh.Add(new Triangle3D(83, 113, 112, _directions));
            _mesh.Add(new Triangle3D(83, 112, 82, _directions));
            _mesh.Add(new Triangle3D(82, 112, 111, _directions));
            _mesh.Add(new Triangle3D(82, 111, 81, _directions));
            _mesh.Add(new Triangle3D(81, 111, 110, _directions));
            _mesh.Add(new Triangle3D(81, 110, 80, _directions));
            _mesh.Add(new Triangle3D(80, 110, 109, _directions));
            _mesh.Add(new Triangle3D(80, 109, 108, _directions));
            _mesh.Add(new Triangle3D(80, 108, 79, _directions));
            _mesh.Add(new Triangle3D(79, 108, 107, _directions));
            _mesh.Add(new Triangle3D(79, 107, 78, _directions));
            _mesh.Add(new Triangle3D(78, 107, 106, _directions));
            _mesh.Add(new Triangle3D(78, 106, 77, _directions));
            _mesh.Add(new Triangle3D(77, 106, 105, _directions));
            _mesh.Add(new Triangle3D(77, 105, 104, _directions));
            _mesh.Add(new Triangle3D(77, 104, 76, _directions));
            _mesh.Add(new Triangle3D(76, 104, 103, _directions));
            _mesh.Add(new Triangle3D(76, 103, 75, _directions));
            _mesh.Add(new Triangle3D(75, 103, 102, _directions));
            _mesh.Add(new Triangle3D(75, 102, 74, _directions));
            _mesh.Add(new Triangle3D(74, 102, 101, _directions));
            _mesh.Add(new Triangle3D(74, 101, 100, _directions));
            _mesh.Add(new Triangle3D(74, 100, 73, _directions));
            _mesh.Add(new Triangle3D(73, 100, 72, _directions));
            _mesh.Add(new Triangle3D(72, 100, 99, _directions));
            _mesh.Add(new Triangle3D(72, 99, 98, _directions));
            _mesh.Add(new Triangle3D(72, 98, 71, _directions));
            _mesh.Add(new Triangle3D(71, 98, 97, _directions));
            _mesh.Add(new Triangle3D(71, 97, 70, _directions));
            _mesh.Add(new Triangle3D(70, 97, 96, _directions));
            _mesh.Add(new Triangle3D(70, 96, 69, _directions));
            _mesh.Add(new Triangle3D(69, 96, 95, _directions));
            _mesh.Add(new Triangle3D(69, 95, 68, _directions));
            _mesh.Add(new Triangle3D(68, 95, 94, _directions));
            _mesh.Add(new Triangle3D(68, 94, 93, _directions));
            _mesh.Add(new Triangle3D(68, 93, 67, _directions));
            _mesh.Add(new Triangle3D(67, 93, 92, _directions));
            _mesh.Add(new Triangle3D(67, 92, 66, _directions));
            _mesh.Add(new Triangle3D(66, 92, 91, _directions));
            _mesh.Add(new Triangle3D(66, 91, 65, _directions));
            _mesh.Add(new Triangle3D(65, 91, 90, _directions));
            _mesh.Add(new Triangle3D(65, 90, 89, _directions));
            _mesh.Add(new Triangle3D(65, 89, 64, _directions));
            _mesh.Add(new Triangle3D(64, 89, 88, _directions));
            _mesh.Add(new Triangle3D(64, 88, 63, _directions));
            _mesh.Add(new Triangle3D(63, 88, 87, _directions));
            _mesh.Add(new Triangle3D(63, 87, 86, _directions));
            _mesh.Add(new Triangle3D(63, 86, 62, _directions));
            _mesh.Add(new Triangle3D(62, 86, 85, _directions));
            _mesh.Add(new Triangle3D(62, 85, 61, _directions));
            // The last band lies between the two 30-point rings, 85 to 114 and 115 to 144, giving
            // 30 + 30 = 60 triangles. Here they form regular pairs, each pair splitting one quad
            // such as 85, 115, 144, 114. This brings the total to 6 + 18 + 30 + 42 + 48 + 54 + 60
            // = 258, the capacity given to _mesh.
            _mesh.Add(new Triangle3D(85, 115, 144, _directions));
            _mesh.Add(new Triangle3D(85, 144, 114, _directions));
            _mesh.Add(new Triangle3D(114, 144, 143, _directions));
            _mesh.Add(new Triangle3D(114, 143, 113, _directions));
            _mesh.Add(new Triangle3D(113, 143, 142, _directions));
            _mesh.Add(new Triangle3D(113, 142, 112, _directions));
            _mesh.Add(new Triangle3D(112, 142, 141, _directions));
            _mesh.Add(new Triangle3D(112, 141, 111, _directions));
            _mesh.Add(new Triangle3D(111, 141, 140, _directions));
            _mesh.Add(new Triangle3D(111, 140, 110, _directions));
            _mesh.Add(new Triangle3D(110, 140, 139, _directions));
            _mesh.Add(new Triangle3D(110, 139, 109, _directions));
            _mesh.Add(new Triangle3D(109, 139, 138, _directions));
            _mesh.Add(new Triangle3D(109, 138, 108, _directions));
            _mesh.Add(new Triangle3D(108, 138, 137, _directions));
            _mesh.Add(new Triangle3D(108, 137, 107, _directions));
            _mesh.Add(new Triangle3D(107, 137, 136, _directions));
            _mesh.Add(new Triangle3D(107, 136, 106, _directions));
            _mesh.Add(new Triangle3D(106, 136, 135, _directions));
            _mesh.Add(new Triangle3D(106, 135, 105, _directions));
            _mesh.Add(new Triangle3D(105, 135, 134, _directions));
            _mesh.Add(new Triangle3D(105, 134, 104, _directions));
            _mesh.Add(new Triangle3D(104, 134, 133, _directions));
            _mesh.Add(new Triangle3D(104, 133, 103, _directions));
            _mesh.Add(new Triangle3D(103, 133, 132, _directions));
            _mesh.Add(new Triangle3D(103, 132, 102, _directions));
            _mesh.Add(new Triangle3D(102, 132, 131, _directions));
            _mesh.Add(new Triangle3D(102, 131, 101, _directions));
            _mesh.Add(new Triangle3D(101, 131, 130, _directions));
            _mesh.Add(new Triangle3D(101, 130, 100, _directions));
            _mesh.Add(new Triangle3D(100, 130, 129, _directions));
            _mesh.Add(new Triangle3D(100, 129, 99, _directions));
            _mesh.Add(new Triangle3D(99, 129, 128, _directions));
            _mesh.Add(new Triangle3D(99, 128, 98, _directions));
            _mesh.Add(new Triangle3D(98, 128, 127, _directions));
            _mesh.Add(new Triangle3D(98, 127, 97, _directions));
            _mesh.Add(new Triangle3D(97, 127, 126, _directions));
            _mesh.Add(new Triangle3D(97, 126, 96, _directions));
            _mesh.Add(new Triangle3D(96, 126, 125, _directions));
            _mesh.Add(new Triangle3D(96, 125, 95, _directions));
            _mesh.Add(new Triangle3D(95, 125, 124, _directions));
            _mesh.Add(new Triangle3D(95, 124, 94, _directions));
            _mesh.Add(new Triangle3D(94, 124, 123, _directions));
            _mesh.Add(new Triangle3D(94, 123, 93, _directions));
            _mesh.Add(new Triangle3D(93, 123, 122, _directions));
            _mesh.Add(new Triangle3D(93, 122, 92, _directions));
            _mesh.Add(new Triangle3D(92, 122, 121, _directions));
            _mesh.Add(new Triangle3D(92, 121, 91, _directions));
            _mesh.Add(new Triangle3D(91, 121, 120, _directions));
            _mesh.Add(new Triangle3D(91, 120, 90, _directions));
            _mesh.Add(new Triangle3D(90, 120, 119, _directions));
            _mesh.Add(new Triangle3D(90, 119, 89, _directions));
            _mesh.Add(new Triangle3D(89, 119, 118, _directions));
            _mesh.Add(new Triangle3D(89, 118, 88, _directions));
            _mesh.Add(new Triangle3D(88, 118, 117, _directions));
            _mesh.Add(new Triangle3D(88, 117, 87, _directions));
            _mesh.Add(new Triangle3D(87, 117, 116, _directions));
            _mesh.Add(new Triangle3D(87, 116, 86, _directions));
            _mesh.Add(new Triangle3D(86, 116, 115, _directions));
            // The final triangle closes the band on the first points of both rings, 85 and 115. No
            // index above 144 is ever referenced, so every vertex used lies within the 145 entries
            // of _directions.
            _mesh.Add(new Triangle3D(86, 115, 85, _directions));
        }
    }
}
