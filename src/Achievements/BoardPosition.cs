namespace Achievements
{
    /// <summary>
    /// A cell of the board: x runs (leftwards) across the screen, z down it.
    /// </summary>
    public struct BoardPosition
    {
        public int x;
        public int z;

        public BoardPosition(int x, int z)
        {
            this.x = x;
            this.z = z;
        }
    }

    public enum ETileType
    {
        Empty,
        Normal,
    }

    /// <summary>
    /// One cell's content: its code (equal codes pair up), where it lies, and whether it is empty.
    /// </summary>
    public class Tile
    {
        public int TileCode;
        public BoardPosition Point;
        public ETileType Type;
    }
}
