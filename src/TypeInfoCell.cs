/*
 * Ranks grid cells by their distance from a ball: init measures one cell, and SortArray orders a
 * set of them nearest first, so callers can take the closest empty cell.
 */
using UnityEngine;
public class TypeInfoCell  {
    public int m_Row;
    public int m_Col;
    public float m_Distance;
    public void init(int row, int col, Vector3 currentBallPos)
    {
        m_Row = row;
        m_Col = col;
        if (LevelManager.instance.m_CellGridArray[m_Row, m_Col].m_objectBall == null)
        {
            m_Distance = Vector3.Distance(currentBallPos, LevelManager.instance.m_CellGridArray[m_Row, m_Col].transform.position);
        }else
        {
            // Occupied cells get 100, so they sort behind normal distances.
            m_Distance = 100;
        }
       
    }


    public  static TypeInfoCell[] SortArray(TypeInfoCell[] arrayGrid)
    {
        TypeInfoCell tmp;

        // An in-place exchange sort, ascending by distance; it returns the same array, and arrays
        // of zero or one entry pass through unchanged.
        for (int step = 0; step < arrayGrid.Length - 1; ++step)
        {

            for (int i = step + 1; i < arrayGrid.Length; ++i)
            {

                if (arrayGrid[step].m_Distance > arrayGrid[i].m_Distance)
                {

                    tmp = arrayGrid[step];
                    arrayGrid[step] = arrayGrid[i];
                    arrayGrid[i] = tmp;
                }
            }
        }

        return arrayGrid;

    }
    
}
