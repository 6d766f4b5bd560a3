using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the chosen level on the board and keeps its grid: the cell a shot sticks in, matching,
/// dropping what no longer hangs from the core, and the win check. Row and column 0 are unused;
/// odd rows sit half a cell to the left, so each cell has six neighbours.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    /// <summary>
    /// Balls sent off the board that have not yet reached the floor.
    /// </summary>
    public static int m_CountBallNeedDestroy;

    public const int m_MaxRow = 15;

    public const int m_MaxCol = 15;

    /// <summary>
    /// The board that Utility swings; the cells and the stuck balls are its children.
    /// </summary>
    public GameObject m_BallManager;

    public GameObject m_BallPrefab;

    public CellGrid[,] m_CellGridArray;

    /// <summary>
    /// The ball in the centre cell, which every ball must hang from and which never leaves.
    /// </summary>
    public Ball m_BallCore;

    private List<CellGrid> m_listCellTemp = new List<CellGrid>();

    /// <summary>
    /// Reads Resources/Levels/level{n}.txt: rows of numbers, centred on the centre cell, whose own
    /// number is not read: the core goes there.
    /// </summary>
    void Start()
    {
        instance = this;
        m_CountBallNeedDestroy = 0;
        string[] lines = Resources.Load<TextAsset>("Levels/level" + ScoreControl.m_LevelCurrent).text.Trim().Split('\n');
        int centre = m_MaxRow / 2 + 1;
        int top = centre - lines.Length / 2;
        int count = 0;
        m_CellGridArray = new CellGrid[m_MaxRow + 1, m_MaxCol + 1];
        for (int row = 1; row <= m_MaxRow; ++row)
        {
            string[] numbers = row >= top && row < top + lines.Length ? lines[row - top].Trim().Split(' ') : new string[0];
            int left = centre - numbers.Length / 2;
            for (int col = 1; col <= m_MaxCol; ++col)
            {
                CellGrid cell = new GameObject("Cell").AddComponent<CellGrid>();
                cell.transform.SetParent(m_BallManager.transform);
                cell.transform.localPosition = new Vector3(col - centre - row % 2 * 0.5f, (centre - row) * 0.866f, 0f);
                m_CellGridArray[row, col] = cell;
                int number = col >= left && col < left + numbers.Length ? int.Parse(numbers[col - left]) : 0;
                if (row == centre && col == centre)
                {
                    m_BallCore = createBall(0, row, col);
                }
                else if (number > 0)
                {
                    createBall(number, row, col);
                    ++count;
                }
            }
        }
        ScoreControl.initScoreLevel(count);
    }

    private Ball createBall(int number, int row, int col)
    {
        Ball ball = Instantiate(m_BallPrefab).GetComponent<Ball>();
        ball.gameObject.layer = LayerMask.NameToLayer("Bubble");
        ball.transform.SetParent(m_BallManager.transform);
        ball.BallInit(number, true, row, col, Ball.BALL_STATE.STATE_IDE);
        SetPosBallInArrayGrid(ball);
        return ball;
    }

    /// <summary>
    /// The colours, 1 to 9, still on the board.
    /// </summary>
    public List<int> getListIntNumberAlive()
    {
        List<int> list = new List<int>();
        foreach (CellGrid cell in m_CellGridArray)
        {
            if (cell != null && cell.m_objectBall != null && cell.m_objectBall.m_numBer >= 1 && cell.m_objectBall.m_numBer <= 9 && !list.Contains(cell.m_objectBall.m_numBer))
                list.Add(cell.m_objectBall.m_numBer);
        }
        return list;
    }

    /// <summary>
    /// A colour still on the board, or any colour when none is left.
    /// </summary>
    public int getRandomIntBallInList()
    {
        List<int> list = getListIntNumberAlive();
        if (list.Count == 0)
            return Random.Range(1, 10);
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Puts the ball into its cell, at the cell's place.
    /// </summary>
    public void SetPosBallInArrayGrid(Ball ball)
    {
        CellGrid cell = m_CellGridArray[ball.m_row, ball.m_col];
        cell.m_objectBall = ball;
        ball.transform.position = cell.transform.position;
    }

    /// <summary>
    /// A shot that hit a ball on the board takes the free cell nearest to it among the cells around
    /// the ball it hit.
    /// </summary>
    public void setRowColWhenCollider(Ball ball, Ball ballHit)
    {
        List<int[]> list = getListCellNeighbours(ballHit.m_row, ballHit.m_col);
        TypeInfoCell[] arrayCell = new TypeInfoCell[list.Count];
        for (int i = 0; i < list.Count; ++i)
        {
            arrayCell[i] = new TypeInfoCell();
            arrayCell[i].init(list[i][0], list[i][1], ball.transform.position);
        }
        TypeInfoCell nearest = TypeInfoCell.SortArray(arrayCell)[0];
        ball.m_row = nearest.m_Row;
        ball.m_col = nearest.m_Col;
        SetPosBallInArrayGrid(ball);
    }

    /// <summary>
    /// The cells around (row, col) that lie in the grid, each as { row, col }.
    /// </summary>
    private List<int[]> getListCellNeighbours(int row, int col)
    {
        int side = row % 2 == 0 ? 1 : -1;
        int[] rows = { row, row, row - 1, row - 1, row + 1, row + 1 };
        int[] cols = { col - 1, col + 1, col, col + side, col, col + side };
        List<int[]> list = new List<int[]>();
        for (int i = 0; i < 6; ++i)
        {
            if (rows[i] >= 1 && rows[i] <= m_MaxRow && cols[i] >= 1 && cols[i] <= m_MaxCol)
                list.Add(new int[] { rows[i], cols[i] });
        }
        return list;
    }

    /// <summary>
    /// Adds the cell and every cell whose ball is joined to it, through balls of its number only when
    /// isSameColor, to m_listCellTemp, marking them; isBegin clears the list first.
    /// </summary>
    public void GetListAllBallNeighbours(CellGrid cell, bool isSameColor, bool isBegin)
    {
        if (isBegin)
            CleanListCellTemp();
        cell.m_isCheck = true;
        m_listCellTemp.Add(cell);
        Ball ball = cell.m_objectBall;
        foreach (int[] rowCol in getListCellNeighbours(ball.m_row, ball.m_col))
        {
            CellGrid next = m_CellGridArray[rowCol[0], rowCol[1]];
            if (!next.m_isCheck && next.m_objectBall != null && (!isSameColor || next.m_objectBall.m_numBer == ball.m_numBer))
                GetListAllBallNeighbours(next, isSameColor, false);
        }
    }

    public int getCountListNeighbours()
    {
        return m_listCellTemp.Count;
    }

    public void DestroyBallMatch()
    {
        foreach (CellGrid cell in m_listCellTemp)
            DestroyABall(cell.m_objectBall);
    }

    public void CleanListCellTemp()
    {
        foreach (CellGrid cell in m_listCellTemp)
            cell.m_isCheck = false;
        m_listCellTemp.Clear();
    }

    /// <summary>
    /// Drops every ball no longer joined to the core.
    /// </summary>
    public void clearAllBallAlone()
    {
        GetListAllBallNeighbours(m_CellGridArray[m_BallCore.m_row, m_BallCore.m_col], false, true);
        foreach (CellGrid cell in m_CellGridArray)
        {
            if (cell != null && cell.m_objectBall != null && !cell.m_isCheck)
                DestroyABall(cell.m_objectBall);
        }
    }

    /// <summary>
    /// Sends a ball on the board off it, to fall to the floor; a ball already off it is left alone.
    /// </summary>
    public void DestroyABall(Ball ball)
    {
        CellGrid cell = m_CellGridArray[ball.m_row, ball.m_col];
        if (cell == null || cell.m_objectBall != ball)
            return;
        cell.m_objectBall = null;
        ++m_CountBallNeedDestroy;
        ball.setAnimPushDestroy();
    }

    /// <summary>
    /// True when only the core is left.
    /// </summary>
    public bool checkWin()
    {
        foreach (CellGrid cell in m_CellGridArray)
        {
            if (cell != null && cell.m_objectBall != null && cell.m_objectBall != m_BallCore)
                return false;
        }
        return true;
    }
}
