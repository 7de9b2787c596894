/*
 * Briefly draws a match path over the board, then removes it. Awake finds the BoardManager on this
 * GameObject and its MatchPath child, and Start loads the ten path prefabs, so DrawPath works only
 * after both have run. DrawPath walks the steps from last to first, caps each end with a head
 * piece, puts a straight or corner on each inner step, waits, destroys everything and calls back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Achievements;
using UnityEngine;

public class PathManager : MonoBehaviour {
    /// <summary>
    /// Its local scale times scale sizes every piece and scales its x and y offset from the board,
    /// while z uses uiRoot's scale alone.
    /// </summary>
    public GameObject uiRoot;
    public float scale;

    /// <summary>
    /// Filled by _initPrefabs: head pieces cap the ends, HLine and VLine are straights, and the
    /// four corners join two directions.
    /// </summary>
    private GameObject _pathLeftHeadLinePrefab;
    private GameObject _pathRightHeadLinePrefab;
    private GameObject _pathTopHeadLinePrefab;
    private GameObject _pathBottomHeadLinePrefab;
    private GameObject _pathHLinePrefab;
    private GameObject _pathVLinePrefab;
    private GameObject _pathLeftTopLinePrefab;
    private GameObject _pathLeftBottomLinePrefab;
    private GameObject _pathRightTopLinePrefab;
    private GameObject _pathRightBottomLinePrefab;
    private BoardManager _boardManager;
    private Transform _pathLinesParent;
    private void Awake() {
        // GetComponent and FindChild return null if this GameObject has no BoardManager or the
        // board has no MatchPath child.
        _boardManager = transform.GetComponent<BoardManager>();
        _pathLinesParent = _boardManager.transform.FindChild("MatchPath");
    }

    void Start() {
        // Prefabs load here, not in Awake, so a DrawPath started before this Start finds them
        // null.
        _initPrefabs();
    }

    /// <summary>
    /// With N steps, indices N-1 and 0 get head pieces and 1 to N-2 get straights or corners. Run
    /// it with StartCoroutine; onFinished is called after all pieces are gone.
    /// </summary>
    public IEnumerator DrawPath(List<PathStep> matchPath, Action onFinished) {
        List<GameObject> pathLines = new List<GameObject>();
        // Direction of step i+1, handled in the previous pass because the loop runs backwards;
        // Unset before the first pass.
        PathDirection lastDirection = PathDirection.Unset;
        GameObject instantiatedGameObject = null;
        GameObject currentPrefab = null;
        for (int i = matchPath.Count - 1; i >= 0 ; i--) {
            PathDirection currentDirection = matchPath[i].Direction;

            // An Unset first step gets a head facing against step 1, e.g. step 1 going Right gives
            // the left head.
            if (currentDirection == PathDirection.Unset) {
                if (lastDirection == PathDirection.Right) {
                    if (i == 0) {
                        instantiatedGameObject = _pathLeftHeadLinePrefab;
                    }
                } else if (lastDirection == PathDirection.Left) {
                    if (i == 0) {
                        instantiatedGameObject = _pathRightHeadLinePrefab;
                    }
                } else if (lastDirection == PathDirection.Down) {
                    if (i == 0) {
                        instantiatedGameObject = _pathTopHeadLinePrefab;
                    }
                } else if (lastDirection == PathDirection.Up) {
                    if (i == 0) {
                        instantiatedGameObject = _pathBottomHeadLinePrefab;
                    }
                }
            } else if (currentDirection == PathDirection.Right) {
                if (i == matchPath.Count - 1) {
                    instantiatedGameObject = _pathRightHeadLinePrefab;
                }

                // A step in the same direction as step i+1, or with none after it, gives a
                // straight; a turn picks a corner. Trace for [Unset, Right, Up, Up]: i=3 gives the
                // top head, i=2 VLine, i=1 RightBottom, i=0 the left head.
                if (lastDirection == PathDirection.Unset || lastDirection == PathDirection.Right) {
                    currentPrefab = _pathHLinePrefab;
                } else if (lastDirection == PathDirection.Up) {
                    currentPrefab = _pathRightBottomLinePrefab;
                } else if (lastDirection == PathDirection.Down) {
                    currentPrefab = _pathRightTopLinePrefab;
                }
            } else if (currentDirection == PathDirection.Up) {
                if (i == matchPath.Count - 1) {
                    instantiatedGameObject = _pathTopHeadLinePrefab;
                }

                if (lastDirection == PathDirection.Unset || lastDirection == PathDirection.Up) {
                    currentPrefab = _pathVLinePrefab;
                } else if (lastDirection == PathDirection.Right) {
                    currentPrefab = _pathLeftTopLinePrefab;
                } else if (lastDirection == PathDirection.Left) {
                    currentPrefab = _pathRightTopLinePrefab;
                }
            } else if (currentDirection == PathDirection.Down) {
                if (i == matchPath.Count - 1) {
                    instantiatedGameObject = _pathBottomHeadLinePrefab;
                }

                if (lastDirection == PathDirection.Unset || lastDirection == PathDirection.Down) {
                    currentPrefab = _pathVLinePrefab;
                } else if (lastDirection == PathDirection.Right) {
                    currentPrefab = _pathLeftBottomLinePrefab;
                } else if (lastDirection == PathDirection.Left) {
                    currentPrefab = _pathRightBottomLinePrefab;
                }
            } else if (currentDirection == PathDirection.Left) {
                if (i == matchPath.Count - 1) {
                    instantiatedGameObject = _pathLeftHeadLinePrefab;
                }

                if (lastDirection == PathDirection.Unset || lastDirection == PathDirection.Left) {
                    currentPrefab = _pathHLinePrefab;
                } else if (lastDirection == PathDirection.Up) {
                    currentPrefab = _pathLeftBottomLinePrefab;
                } else if (lastDirection == PathDirection.Down) {
                    currentPrefab = _pathLeftTopLinePrefab;
                }
            }

            // World x is board x plus cell x times uiRoot x scale times scale, e.g. 2 + 1.5 × 0.01
            // × 2 = 2.03; y works the same way.
            if (i == matchPath.Count - 1 || i == 0) {
                Vector3 headPos = BoardManager.GetWorldSpacePostion(new BoardPosition(matchPath[i].X, matchPath[i].Y));
                GameObject headObj = Instantiate(instantiatedGameObject, new Vector3(_boardManager.transform.position.x + headPos.x * uiRoot.transform.localScale.x * scale,_boardManager.transform.position.y + headPos.y * uiRoot.transform.localScale.y * scale,headPos.z*uiRoot.transform.localScale.z), instantiatedGameObject.transform.rotation) as GameObject;
                headObj.transform.localScale = uiRoot.transform.localScale * scale;
                // Assigning parent keeps world position, rotation and scale, so the scale set just
                // above stays on screen.
                headObj.transform.parent = _pathLinesParent;
                pathLines.Add(headObj);
            }

            // Only inner steps get a straight or corner, so a path of one or two steps shows heads
            // only.
            if (i < matchPath.Count - 1 && i > 0) {
                Vector3 pos = BoardManager.GetWorldSpacePostion(new BoardPosition(matchPath[i].X, matchPath[i].Y));
                GameObject currentobj = Instantiate(currentPrefab, new Vector3(_boardManager.transform.position.x + pos.x * uiRoot.transform.localScale.x * scale,_boardManager.transform.position.y + pos.y * uiRoot.transform.localScale.y * scale,pos.z*uiRoot.transform.localScale.z), currentPrefab.transform.rotation) as GameObject;
                currentobj.transform.localScale = uiRoot.transform.localScale * scale ;
                currentobj.transform.parent = _pathLinesParent;
                pathLines.Add(currentobj);
            }

            // The next pass, step i-1, compares against this direction.
            lastDirection = currentDirection;
        }

        // Pieces stay visible for a tenth of a second before being destroyed.
        yield return new WaitForSeconds(0.1f);
        for (int j = 0; j < pathLines.Count; j++) {
            Destroy(pathLines[j].gameObject);
        }
        onFinished();
    }

    private void _initPrefabs() {
        // Resources.Load returns null when no asset exists at the path, and cloning that piece
        // would then fail.
        _pathLeftHeadLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathLeftHeadLine");
        _pathRightHeadLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathRightHeadLine");
        _pathTopHeadLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathTopHeadLine");
        _pathBottomHeadLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathBottomHeadLine");
        _pathHLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathHLine");
        _pathVLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathVLine");
        _pathLeftTopLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathLeftTopLine");
        _pathLeftBottomLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathLeftBottomLine");
        _pathRightTopLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathRightTopLine");
        _pathRightBottomLinePrefab = Resources.Load<GameObject>("Assets/Prefabs/Paths/PathRightBottomLine");
    }
}
