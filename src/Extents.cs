/// <summary>
/// Bounding box of the grid cells passed to Update, where the first call sets all four edges to
/// that cell. With y growing south, North is the smallest y. After (0,0) and (2,-3), Width is 2 and
/// Height is 3.
/// </summary>
public class Extents {
    public int North;
    public int South;
    public int West;
    public int East;
    private bool initialized;

    public int Width => East - West;

    public int Height => South - North;

    public void Update(int x, int y) {
        if (!initialized) {
            South = y;
            North = y;
            West = x;
            East = x;
            initialized = true;
        }

        if (x < West)
            West = x;

        if (x > East)
            East = x;

        if (y < North)
            North = y;

        if (y > South)
            South = y;
    }

    public override string ToString()
    {
        return string.Format("[Extents: N: {0} S: {1} E: {2} W: {3} ({4}, {5})]", North, South, East, West, Width, Height);
    }
}
