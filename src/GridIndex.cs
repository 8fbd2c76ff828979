/*
 * Holds a cell's coordinates, its placement score and a match count.
 */
using UnityEngine;

public class GridIndex
{
	public int X;

	public int Y;

	public int Priority;

	public int Num;
}
