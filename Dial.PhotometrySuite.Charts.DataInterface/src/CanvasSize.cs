namespace Dial.PhotometrySuite.Charts.DataInterface
{
    /// <summary>
    /// A struct for holding two coordinates for a canvas extension
    /// </summary>
    public struct CanvasSize
    {
        /// <summary>
        /// The width
        /// </summary>
        public int Width;

        /// <summary>
        /// The height
        /// </summary>
        public int Height;

        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasSize" /> struct.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public CanvasSize(int width, int height)
        {
            // No range check is made, so zero or negative sizes are stored as given.
            Width = width;
            Height = height;
        }

        /// <summary>
        /// A square canvas.
        /// </summary>
        public CanvasSize(int size) : this(size, size)
        {
        }
    }
}
