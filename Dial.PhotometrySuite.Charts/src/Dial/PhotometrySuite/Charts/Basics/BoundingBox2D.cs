/*
 * An axis-aligned rectangle given by its corner, width and height, used to test whether two
 * rectangles overlap.
 */
namespace Dial.PhotometrySuite.Charts.Basics
{
    internal struct BoundingBox2D
    {
        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }

        public BoundingBox2D(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Edges are compared inclusively, so boxes that only touch count: a box at X 0 with width
        /// 10 collides with one at X 10.
        /// </summary>
        public bool IsCollidingWith(BoundingBox2D boundingBox2D)
        {
            return X + Width >= boundingBox2D.X &&
                   X <= (boundingBox2D.X + boundingBox2D.Width) &&
                   Y + Height >= boundingBox2D.Y &&
                   Y <= (boundingBox2D.Y + boundingBox2D.Height);
        }
    }
}
