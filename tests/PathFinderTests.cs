/*
 * Checks the route search that joins two tiles of the same code on small boards built from text.
 * Board turns the rows into a tile grid and sizes the PathFinder singleton to that grid, so it
 * must run before Find. Find asks for a route between two tiles; a result of 0 or more means they
 * were joined and -1 means refused. The joined route can then be read back from GetRoutes.
 */
using Achievements;
using Xunit;

public class PathFinderTests
{
    // rows: '.' is empty, a digit is a tile of that code; the outer ring stays empty.
    static Tile[,] Board(params string[] rows)
    {
        // Every row is sized by rows[0], so all rows must be the same length; x picks the row and
        // z the character within it.
        var tiles = new Tile[rows.Length, rows[0].Length];
        for (int x = 0; x < rows.Length; x++)
            for (int z = 0; z < rows[0].Length; z++)
                tiles[x, z] = new Tile { Point = new BoardPosition(x, z), TileCode = rows[x][z] == '.' ? 0 : rows[x][z] - '0', Type = rows[x][z] == '.' ? ETileType.Empty : ETileType.Normal };
        Singleton<PathFinder>.Instance.Initialize(rows.Length, rows[0].Length);
        return tiles;
    }

    static int Find(Tile[,] tiles, int x1, int z1, int x2, int z2)
    {
        return Singleton<PathFinder>.Instance.FindBestRoute(tiles, 0, tiles[x1, z1], tiles[x2, z2]);
    }

    [Fact]
    public void StraightPairIsJoinedAndTheRouteRunsFromEndToStart()
    {
        var tiles = Board("......", ".1.1..", ".2345.", "......");
        // Tiles (1,1) and (1,3) both hold code 1 with the empty (1,2) between them, so the route
        // is (1,3), (1,2), (1,1): three steps, stored from the end tile back to the start tile.
        Assert.True(Find(tiles, 1, 1, 1, 3) >= 0);
        var route = Singleton<PathFinder>.Instance.GetRoutes();
        Assert.Equal(3, route.Count);
        Assert.Equal(PathDirection.Unset, route[0].Direction);
        Assert.Equal(new[] { 1, 3 }, new[] { route[0].X, route[0].Y });
        Assert.Equal(new[] { 1, 1 }, new[] { route[route.Count - 1].X, route[route.Count - 1].Y });
    }

    [Fact]
    public void PairAroundBlockersIsJoinedWithTwoTurns()
    {
        var tiles = Board("......", ".1231.", ".4567.", "......");
        // Row 2 is full and (1,2), (1,3) are taken, so the only route climbs into the empty top
        // row: (1,1), (0,1), (0,2), (0,3), (0,4), (1,4), which is six steps with two turns.
        Assert.True(Find(tiles, 1, 1, 1, 4) >= 0);
        Assert.Equal(6, Singleton<PathFinder>.Instance.GetRoutes().Count);
    }

    [Fact]
    public void PairNeedingThreeTurnsIsRefused()
    {
        var tiles = Board(".....", ".123.", ".456.", ".781.", ".....");
        // Every inner tile is filled, so any way round the empty ring, such as (1,1) to (0,1) to
        // (0,4) to (3,4) to (3,3), turns three times and is refused.
        Assert.Equal(-1, Find(tiles, 1, 1, 3, 3));
    }
}
