/*
 * Derives the geometry of a rectangular drawing area from its size and an origin (or (0,0)): the
 * centre, the two outer corners, and a pair of frame-border corners. The constructors set the
 * plain corners first, then GetCornersForFrameBorder derives the border corners from them, so that
 * call must stay last.
 */
using Dial.PhotometrySuite.Gfx.Interface;
using System;

namespace Dial.PhotometrySuite.Charts
{

    /// <summary>
    /// Demarcates the Area of Interest (AoI) within a canvas, i.e. all the points which are going to be drawn.
    /// Usually this excludes axis labels and titles, such that zooming in the chart does not zoom in these labels and titles.
    /// </summary>
    internal class AoI
    {
        public AoI(Size2D extension, Point2D origin, double frameThickness, bool drawFrame)
        {
            this.Origin = origin;
            this.Extension = extension;
            // The centre is half the extension shifted by the origin, e.g. extension 200x100 at
            // origin (10,20) gives (110,70).
            this.Centre = new Point2D(this.Extension.Width / 2, this.Extension.Height / 2);
            this.Centre.X += origin.X;
            this.Centre.Y += origin.Y;

            this.LeftCorner = new Point2D(origin.X, origin.Y);
            this.RightCorner = new Point2D(extension.Width + origin.X, extension.Height + origin.Y);
            GetCornersForFrameBorder(frameThickness, drawFrame);
        }

        public AoI(Size2D extension, double frameThickness, bool drawFrame)
        {
            this.Extension = extension;
            // This works like the other constructor with the origin fixed at (0,0), so the corners
            // are (0,0) and (Width,Height).
            this.Origin = new Point2D(0, 0);
            this.Centre = new Point2D(this.Extension.Width / 2, this.Extension.Height / 2);
            this.Centre.X += this.Origin.X;
            this.Centre.Y += this.Origin.Y;

            this.LeftCorner = new Point2D(this.Origin.X, this.Origin.Y);
            this.RightCorner = new Point2D(this.Extension.Width + this.Origin.X, this.Extension.Height + this.Origin.Y);
            GetCornersForFrameBorder(frameThickness, drawFrame);
        }

        public Point2D Origin { get; }
        public Point2D Centre { get; }
        public Size2D Extension { get; }
        public Point2D LeftCorner { get; }
        public Point2D RightCorner { get;}
        public Point2D LeftBorderCorner { get; private set; }
        public Point2D RightBorderCorner { get; private set; }

        private void GetCornersForFrameBorder(double frameThickness, bool drawFrame)
        {
            this.LeftBorderCorner = this.LeftCorner;
            this.RightBorderCorner = this.RightCorner;
            // Without a frame, the border corners are the same as the outer corners.
            if (!drawFrame) { return; }

            double halfThickness = frameThickness / 2;
            // Half the thickness is rounded by Convert.ToInt32 with at least 1, e.g. thickness 5
            // gives 2.5, which rounds to even 2.
            int inset = halfThickness < 1 ? 1 : Convert.ToInt32(halfThickness);
            this.LeftBorderCorner = new Point2D(this.LeftCorner.X + inset,
                                                      this.LeftCorner.Y + inset);
            // This is the extension minus twice the inset and does not add the origin, unlike
            // LeftBorderCorner.
            this.RightBorderCorner = new Point2D(this.Extension.Width - 2 * inset, this.Extension.Height - 2 * inset);
        }

    }
}
