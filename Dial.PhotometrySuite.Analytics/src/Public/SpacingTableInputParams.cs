namespace Dial.PhotometrySuite.Analytics.Public
{
    /// <summary>
    /// Limits of an emergency-lighting spacing table: minimum illuminances in lx on the centre line
    /// and over the half width, the largest diversity Emax/Emin, and the escape route's width in m.
    /// </summary>
    public class SpacingTableInputParams
    {
        public double EMinCenterLine { get; set; }

        public double EMinHalfWidth { get; set; }

        public double MaxDiversity { get; set; }

        public double EscapeRouteWidth { get; set; }
    }
}
