/*
 * Holds one step of a path: the direction taken, a face number and the board cell X and Y, each
 * readable and writable with no checks.
 */
namespace Achievements {
    public class PathStep {
        private PathDirection _direction;
        private int _face;
        private int _x;
        private int _y;

        public PathDirection Direction {
            get { return _direction; }
            set { _direction = value; }
        }

        public int Face {
            get { return _face; }
            set { _face = value; }
        }

        public int X {
            get { return _x; }
            set { _x = value; }
        }

        public int Y {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// Sets all four values in one call, in place of four separate property writes.
        /// </summary>
        public void Initialize(PathDirection mDirection, int mFace, int mX, int mY) {
            this.Direction = mDirection;
            this.Face = mFace;
            this.X = mX;
            this.Y = mY;
        }
    }
}
