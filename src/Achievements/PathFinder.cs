 /*
  * Finds a route between two tiles with the same code across a grid, where every cell in between
  * must be empty and the route may turn at most twice. FindBestRoute stores the end cell in a
  * shared field and then runs a depth-first Search once for each of the four move orders. Each run
  * fills its own trace and stops at the first route it finds. The shortest trace is kept and
  * handed out by GetRoutes. Initialize must run first, because it sizes the visited grid and
  * creates the trace lists.
  */
 using System.Collections.Generic;
 
 namespace Achievements
 {
     public class PathFinder : Singleton<PathFinder>
     {
         private const int no_dir = -1;
         //简单搜索
         private bool finished = false;
         private int width;
         private int height;
         /// <summary>
         /// Visited marks for the current path are indexed [face, x, z], with x bounded by height
         /// and z by width, as in the bounds test in Search.
         /// </summary>
         private bool[,,] hasCameTo;
         int bestTraceIndex;
         private BoardPosition endPoint;
         /// <summary>
         /// Row dir of moveX gives the x offsets of the four moves in the order tried, and moveZ the z
         /// offsets. Orientation 0 tries (-1,0), (0,-1), (0,1), (1,0).
         /// </summary>
         int[,] moveX = new int[,] { { -1, 0, 0, 1 }, { 0, -1, 1, 0 }, { 1, 0, 0, -1 }, { 0, 1, -1, 0 } };
         int[,] moveZ = new int[,] { { 0, -1, 1, 0 }, { 1, 0, 0, -1 }, { 0, 1, -1, 0 }, { -1, 0, 0, 1 } };
         /// <summary>
         /// Row dir, column i names the direction of move i in that order; for example, row 0
         /// labels (-1,0) as Right and (0,-1) as Up.
         /// </summary>
         PathDirection[,] dir2Dir = new PathDirection[,]
         {{ PathDirection.Right,PathDirection.Up,PathDirection.Down,PathDirection.Left},
         { PathDirection.Down,PathDirection.Right, PathDirection.Left,PathDirection.Up,},
          { PathDirection.Left,PathDirection.Down,PathDirection.Up,PathDirection.Right,},
          {PathDirection.Up,PathDirection.Left,PathDirection.Right,PathDirection.Down,}};

         /// <summary>
         /// There is one trace per move order, and each new top-level search clears it, so a list
         /// from GetRoutes is overwritten by the next FindBestRoute.
         /// </summary>
         List<PathStep>[] traces = new List<PathStep>[4];

         public void Initialize(int height,int width)
         {
             this.height = height;
             this.width = width;
             for(int i=0;i<4;i++)
             {
                 traces[i] = new List<PathStep>();
             }
             hasCameTo = new bool[1, height, width];
         }

         public List<PathStep> GetRoutes()
         {
             return traces[bestTraceIndex];
         }

         /// <summary>
         /// Returns the move order with the fewest steps, or -1 if none of the four finds a route;
         /// because the test is strict, a tie keeps the lower order.
         /// </summary>
         public int FindBestRoute(Tile[,] allTiles,int faceIndex,Tile startTile,Tile endTile, int lastMove=no_dir,int transTimes=0)
         {
             int tileCode = startTile.TileCode;
             int x= startTile.Point.x;
             int z = startTile.Point.z;
             int minLen = 9999;
             bestTraceIndex = -1;
             endPoint.x = endTile.Point.x;
             endPoint.z = endTile.Point.z;
             for (int dir = 0; dir < 4; dir++)
             {
               bool  valid=  Search(dir,allTiles, faceIndex, tileCode, x, z, lastMove, transTimes);
                 if(valid && traces[dir].Count<minLen)
                 {
                     bestTraceIndex = dir;
                     minLen = traces[dir].Count;
                 }
             }
             return bestTraceIndex;
         }


         public bool Search(int dir ,Tile[,] allTiles, int faceIndex, int tileCode,int x,int z,int lastMove = no_dir,int transTimes = 0)
         {
             // Only the top-level call, with lastMove no_dir, clears this trace and the visited
             // marks.
             if (lastMove == no_dir)
             {
                 traces[dir].Clear();
                 finished = false;
                 for (int i = 0; i < height; i++)
                 {
                     for (int j = 0; j < width; j++)
                     {
                         hasCameTo[faceIndex, i, j] = false;
                     }
                 }
             }
             if (finished)
             {
                 return true;
             }
             // The first move counts as one, so a route of three straight runs reaches 3, and a
             // third turn makes it 4 and fails here.
             if (transTimes > 3)
             {
                 return false; //超了三次转移,猜测可能存在瓶颈区域，不允许出现这种情况，否则这棋无法游玩
             }

             // The end only counts after at least one move, and its step is added first, so each
             // trace runs from the end back to the start.
             if (endPoint.x == x && endPoint.z == z && lastMove != no_dir)
             {
                 if(allTiles[x, z].TileCode == tileCode)
                 {
                     PathStep add = new PathStep();
                     add.Initialize(PathDirection.Unset, faceIndex, x, z);
                     traces[dir].Add(add);
                     finished = true;
                     return true;
                 }
             }
             hasCameTo[faceIndex, x, z] = true;
             for (int i = 0; i < 4; i++)
             {
                 int nx = x + moveX[dir,i];
                 int nz = z + moveZ[dir, i];
                 if (nx < 0 || nx >= height || nz < 0  || nz >= width) 
                 {
                     continue; //超过地图范围
                 }
                 if (hasCameTo[faceIndex, nx, nz])
                 {
                     continue; //已经来到的点不需要访问
                 }
                 // Occupied cells block the route, except the end cell when it holds the start's
                 // code.
                 if (allTiles[nx, nz].Type != ETileType.Empty && !(allTiles[nx, nz].TileCode ==tileCode && endPoint.x == nx && endPoint.z == nz )) 
                     continue;
                 if (lastMove == i)
                 {
                     Search(dir,allTiles, faceIndex, tileCode, nx, nz, i, transTimes);
                 }
                 else
                 {
                     // A move index that differs from the one used to get here counts as a change.
                     // The first move always counts, because lastMove starts at no_dir.
                     Search(dir,allTiles, faceIndex, tileCode, nx, nz, i, transTimes+1);
                 }
                 if (finished)
                 {
                     // After a success, later loop passes also see finished, so this check stops a
                     // cell from being added twice; the step records move i out of this cell.
                     if (traces[dir][traces[dir].Count - 1].Face != faceIndex || traces[dir][traces[dir].Count - 1].X != x || traces[dir][traces[dir].Count - 1].Y != z)
                     {
                         PathStep add = new PathStep();
                         add.Initialize(dir2Dir[dir,i], faceIndex, x, z);
                         traces[dir].Add(add);
                     }
                 }
             }
             // Unmarking on the way back lets other branches pass through this cell.
             hasCameTo[faceIndex, x, z] = false;
             return finished;
         }
     }
 }
