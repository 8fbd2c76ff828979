/*
 * Pairs a two-dimensional int grid with a fixed pair of block types.
 */
using UnityEngine;


public class PlanInfo
{
    public int[,] node;
    public Block.BlockType[] blockTypes = new Block.BlockType[2];
}
