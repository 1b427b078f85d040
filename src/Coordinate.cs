namespace Flood
{
    /// <summary>
    /// A cell's place on a Grid: x across, y down.
    /// </summary>
    public class Coordinate
    {
        public int x;
        public int y;

        public Coordinate(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
