/*
 * Grid cell holding one Ball reference and a boolean check flag.
 */
using UnityEngine;

public class CellGrid : MonoBehaviour
{
	public Ball m_objectBall;

	public bool m_isCheck;
}
