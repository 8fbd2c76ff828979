/*
 * Runs a computer opponent that picks where to drop the current AIPlan piece on the AIGrid board.
 * FixedUpdate counts CD down while the AI is unpaused, idle and not dragging, then starts Mind2 on
 * a separate coroutine host. Mind2 scores copies of the cells GetEmpty found, using
 * GetPriorityList and the flood fill in checkSameNum, picks one through GetPriority according to
 * Level, and passes its world position to AIAnimation. Refresh must assign a plan before the first
 * FixedUpdate, because onDrag reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI : MonoBehaviour
{
	public static AI instance;
	/// <summary>
	/// Seconds until the next think. GetEmpty sets it to 0.5, Run sets it to 0 and Pause sets it to
	/// 99999.
	/// </summary>
	private float CD;

	public static bool isAI = true;

	public Vector3 dragPosition;

	public Vector3 targetPosition;

	public Vector3 zeroPosition;

	private AIPlan plan;

	private bool onMind;

	private bool isPause;

	/// <summary>
	/// Clamped to 0..10 and scaled by 0.1 into GetPriority's selectivity, so 10 always takes the
	/// top score and 0 the lowest. It also scales how many decoy points are added.
	/// </summary>
	public float Level
	{
		get
		{
			return this.lv;
		}
		set
		{
			this.lv = Mathf.Clamp(value, 0f, 10f);
		}
	}

	public static AI Create()
	{
		if (AI.isAI)
		{
			return new GameObject("AI").AddComponent<AI>();
		}
		return null;
	}

	/// <summary>
	/// Pause clears plan.drag directly instead of going through this setter, so OnEndDrag does not
	/// run there.
	/// </summary>
	public bool onDrag
	{
		get
		{
			return this.plan.drag;
		}
		set
		{
			if (value)
			{
				this.plan.OnBeginDrag();
			}
			else
			{
				this.dragPosition = this.zeroPosition;
				this.plan.OnEndDrag();
			}
		}
	}

	private void Awake()
	{
		AI.instance = this;
		// Coroutines run on their own object, so Pause and Remove can stop a running think by
		// destroying that object without destroying the AI.
		AI.coroutineInstance = new GameObject("AICoroutine").AddComponent<EffectTimer>();
	}

	private void Start()
	{
		// Refresh later overwrites this with the plan's actual world position.
		this.zeroPosition = AICanvas.instance.transform.position + AIPlan.zeroPosition * AICanvas.instance.transform.localScale.y;
		this.dragPosition = this.zeroPosition;
		this.targetPosition = this.zeroPosition;
		Debug.Log("level = " + this.Level);
	}

	private void FixedUpdate()
	{
		// Because of short-circuiting, CD is decremented only when the first three checks pass, so
		// time spent paused, thinking or dragging does not count.
		if (!this.isPause && !this.onMind && !this.onDrag && (this.CD -= Time.fixedDeltaTime) < 0f)
		{
			// The one-second reset and the raised onMind flag keep further steps from starting
			// another think until this one clears the flag.
			this.CD = 1f;
			this.onMind = true;
			AI.coroutineInstance.StartCoroutine(this.Mind2());
		}
	}

	/// <summary>
	/// Fills list with fresh copies because the scoring methods add to Priority and Num in place.
	/// EmptyIndexList keeps the zero scores GetEmpty gave it, so each orientation is scored from
	/// scratch.
	/// </summary>
	private void CopyEmpty(List<GridIndex> list)
	{
		list.Clear();
		foreach (GridIndex source in this.EmptyIndexList)
		{
			GridIndex copy = new GridIndex();
			copy.X = source.X;
			copy.Y = source.Y;
			copy.Priority = source.Priority;
			list.Add(copy);
		}
	}

	/// <summary>
	/// Mind2 chooses one target spot and hands it to AIAnimation; it never waits, so onMind is
	/// cleared in the same frame it was set. With no spot for the piece it does nothing.
	/// </summary>
	private IEnumerator Mind2()
	{
		GridIndex gi = null;
		GridIndex upright = null;
		GridIndex rotated = null;
		this.targetPositionList.Clear();
		if (this.EmptyIndexList.Count == 0)
		{
			this.onMind = false;
			yield break;
		}
		bool isRotate = false;
		int type = 0;
		if (this.plan.node.GetLength(0) > 1)
		{
			if (this.plan.blocks[0].blockType != this.plan.blocks[1].blockType)
			{
				type = 3;
				this.CopyEmpty(this.EmptyType1);
				this.GetPriorityList(this.EmptyType1);
				// EmptyType2 is scored between this call and the next, so GetPriorityList reads
				// the plan as RotateData leaves it.
				this.plan.RotateData();
				this.CopyEmpty(this.EmptyType2);
				this.GetPriorityList(this.EmptyType2);
				this.plan.RotateData();
				upright = this.GetPriority(this.EmptyType1, this.Level * 0.1f);
				rotated = this.GetPriority(this.EmptyType2, this.Level * 0.1f);
				// Rotation wins only when the upright best stays under 100 and the rotated best
				// beats it by half again. For example, upright 40 against rotated 70 gives 60 <
				// 70, so it rotates.
				if (upright.Priority < 100 && (float)upright.Priority * 1.5f < (float)rotated.Priority)
				{
					isRotate = true;
					gi = rotated;
				}
				else
				{
					gi = upright;
				}
			}
			else
			{
				type = 2;
				this.CopyEmpty(this.EmptyType1);
				this.GetPriorityList(this.EmptyType1);
				gi = this.GetPriority(this.EmptyType1, this.Level * 0.1f);
			}
			this.targetPosition = (AIGrid.Grids[gi.X, gi.Y].transform.position + AIGrid.Grids[gi.X + this.plan.node[1, 0], gi.Y + this.plan.node[1, 1]].transform.position) / 2f;
		}
		else
		{
			type = 1;
			this.CopyEmpty(this.EmptyType1);
			this.GetPriorityList(this.EmptyType1);
			gi = this.GetPriority(this.EmptyType1, this.Level * 0.1f);
			this.targetPosition = AIGrid.Grids[gi.X, gi.Y].transform.position;
		}
		this.targetPositionList.Add(this.targetPosition);
		AIAnimation.instance.putPointShift(this.targetPositionList, this.plan, this.zeroPosition, isRotate);
		this.onMind = false;
		yield break;
	}

	/// <summary>
	/// Alternative think routine that turns the piece on screen, waits between steps, and may
	/// discard the piece through useRubbishBin. Otherwise it ends by starting a drag along
	/// targetPositionList.
	/// </summary>
	private IEnumerator Mind()
	{
		GridIndex gi = null;
		GridIndex upright = null;
		GridIndex rotated = null;
		this.targetPositionList.Clear();
		if (this.plan.node.GetLength(0) > 1)
		{
			if (this.plan.blocks[0].blockType != this.plan.blocks[1].blockType)
			{
				this.CopyEmpty(this.EmptyType1);
				this.GetPriorityList(this.EmptyType1);
				upright = this.GetPriority(this.EmptyType1, this.Level * 0.1f);
				if (AIGrid.Full.Count < 9 || (float)upright.Priority > 100f)
				{
					gi = upright;
					if (UnityEngine.Random.Range(0, 3) > 0)
					{
						yield return new WaitForSeconds(0.1f + UnityEngine.Random.value * 0.2f);
					}
					else if (this.targetPositionList.Count > 0)
					{
						this.isTry = true;
						this.onDrag = true;
						while (this.isTry)
						{
							yield return 1;
						}
					}
				}
				else
				{
					this.plan.Rotate();
					yield return new WaitForSeconds(0.25f);
					this.CopyEmpty(this.EmptyType2);
					this.GetPriorityList(this.EmptyType2);
					rotated = this.GetPriority(this.EmptyType2, this.Level * 0.1f);
					if (this.targetPositionList.Count > 0)
					{
						this.isTry = true;
						this.onDrag = true;
						while (this.isTry)
						{
							yield return 1;
						}
					}
					if (upright.Priority > rotated.Priority)
					{
						gi = upright;
						this.plan.Rotate();
						yield return new WaitForSeconds(0.25f);
					}
					else if (rotated.Priority < 100)
					{
						// A rotated best under 100 lets the AI discard the piece when
						// useRubbishBin succeeds. The plan is then refreshed and the routine ends.
						if (this.useRubbishBin())
						{
							this.targetPosition = this.zeroPosition;
							yield return new WaitForSeconds(0.9f);
							this.onDrag = false;
							this.onMind = false;
							this.Refresh(this.plan);
							yield break;
						}
						gi = rotated;
					}
					else
					{
						gi = rotated;
					}
				}
			}
			else
			{
				this.CopyEmpty(this.EmptyType1);
				this.GetPriorityList(this.EmptyType1);
				gi = this.GetPriority(this.EmptyType1, this.Level * 0.1f);
			}
		}
		else
		{
			this.CopyEmpty(this.EmptyType1);
			this.GetPriorityList(this.EmptyType1);
			gi = this.GetPriority(this.EmptyType1, this.Level * 0.1f);
		}
		this.targetPosition = AIGrid.Grids[gi.X, gi.Y].transform.position + (float)this.plan.node[0, 0] * 0.25f * Vector3.up * AIGrid.H + (float)this.plan.node[0, 1] * 0.125f * Vector3.left * AIGrid.W;
		int i = 0;
		// Drops any path point that lies within the mean cell size of the next one, and i-- makes
		// the loop recheck the same index. With points at 0, 0.3 and 2 and a mean size of 1, the
		// first point is removed.
		while (i < this.targetPositionList.Count - 1)
		{
			if (Vector3.Distance(this.targetPositionList[i], this.targetPositionList[i + 1]) < (AIGrid.H + AIGrid.W) / 2f)
			{
				this.targetPositionList.RemoveAt(i);
				i--;
			}
			i++;
		}
		this.targetPositionList.Add(this.targetPosition);
		this.onDrag = true;
		this.onMind = false;
		this.targetPosition = this.dragPosition;
		yield break;
	}

	/// <summary>
	/// Returns the first entry with the highest Priority, because ties do not replace it. An empty
	/// list gives null.
	/// </summary>
	private GridIndex GetMaxPriority(List<GridIndex> list)
	{
		GridIndex best = null;
		foreach (GridIndex candidate in list)
		{
			if (best != null)
			{
				if (best.Priority < candidate.Priority)
				{
					best = candidate;
				}
			}
			else
			{
				best = candidate;
			}
		}
		return best;
	}

	/// <summary>
	/// Finds both extremes in one pass. Ties keep the earliest entry, and both outputs are null for
	/// an empty list.
	/// </summary>
	private void GetMMPriority(List<GridIndex> list, out GridIndex max, out GridIndex min)
	{
		GridIndex highest = null;
		GridIndex lowest = null;
		foreach (GridIndex candidate in list)
		{
			if (highest != null)
			{
				if (highest.Priority < candidate.Priority)
				{
					highest = candidate;
				}
			}
			else
			{
				highest = candidate;
			}
			if (lowest != null)
			{
				if (lowest.Priority > candidate.Priority)
				{
					lowest = candidate;
				}
			}
			else
			{
				lowest = candidate;
			}
		}
		max = highest;
		min = lowest;
	}

	/// <summary>
	/// Turns p into a score threshold between the list's min and max, then picks at random among
	/// the entries at or above it. For example, min 2, max 12 and p 0.95 give a threshold of 11.5.
	/// A single qualifying entry is always max. The list must be non-empty when p lies strictly
	/// between 0 and 1.
	/// </summary>
	private GridIndex GetPriority(List<GridIndex> list, float p)
	{
		GridIndex max;
		GridIndex min;
		this.GetMMPriority(list, out max, out min);
		if (p >= 1f)
		{
			return max;
		}
		if (p <= 0f)
		{
			return min;
		}
		p *= (float)(max.Priority - min.Priority);
		p += (float)min.Priority;
		List<GridIndex> candidates = new List<GridIndex>();
		foreach (GridIndex item in list)
		{
			if ((float)item.Priority >= p)
			{
				candidates.Add(item);
			}
		}
		if (candidates.Count > 1)
		{
			// Decoy count is floor(random × Level / 8 × full cells / 18). A random value of 1 with
			// Level 9.5 and 36 full cells gives 2.375, so 2 picks.
			for (int i = (int)(UnityEngine.Random.value * this.Level / 8f * (float)AIGrid.Full.Count / 18f); i > 0; i--)
			{
				GridIndex pick = candidates[UnityEngine.Random.Range(0, candidates.Count)];
				// Picks equal to max add no point, so fewer decoys than the count may appear.
				if (pick != max)
				{
					this.targetPositionList.Add(AIGrid.Grids[pick.X, pick.Y].transform.position + (float)this.plan.node[0, 0] * UnityEngine.Random.value * 0.5f * Vector3.up * AIGrid.H + (float)this.plan.node[0, 1] * UnityEngine.Random.value * 0.25f * Vector3.left * AIGrid.W);
				}
			}
			return candidates[UnityEngine.Random.Range(0, candidates.Count)];
		}
		return max;
	}

	/// <summary>
	/// For each filled neighbour whose same-typed group, as counted by getSameNum, has more than
	/// one cell, subtracts the type value times the group size. A group of 3 with type value 2
	/// costs 6.
	/// </summary>
	private void AvoidSame(GridIndex index, int x0, int y0)
	{
		int x = x0 - 1;
		int y = y0 - 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty)
		{
			int count = 0;
			this.checkedGrid2.Clear();
			this.getSameNum(x, y, AIGrid.Grids[x, y].blockType, ref count);
			if (count > 1)
			{
				index.Priority -= (int)AIGrid.Grids[x, y].blockType * count;
			}
		}
		x = x0 - 1;
		y = y0 + 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty)
		{
			int count = 0;
			this.checkedGrid2.Clear();
			this.getSameNum(x, y, AIGrid.Grids[x, y].blockType, ref count);
			if (count > 1)
			{
				index.Priority -= (int)AIGrid.Grids[x, y].blockType * count;
			}
		}
		x = x0;
		y = y0 - 2;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty)
		{
			int count = 0;
			this.checkedGrid2.Clear();
			this.getSameNum(x, y, AIGrid.Grids[x, y].blockType, ref count);
			if (count > 1)
			{
				index.Priority -= (int)AIGrid.Grids[x, y].blockType * count;
			}
		}
		x = x0;
		y = y0 + 2;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty)
		{
			int count = 0;
			this.checkedGrid2.Clear();
			this.getSameNum(x, y, AIGrid.Grids[x, y].blockType, ref count);
			if (count > 1)
			{
				index.Priority -= (int)AIGrid.Grids[x, y].blockType * count;
			}
		}
		x = x0 + 1;
		y = y0 - 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty)
		{
			int count = 0;
			this.checkedGrid2.Clear();
			this.getSameNum(x, y, AIGrid.Grids[x, y].blockType, ref count);
			if (count > 1)
			{
				index.Priority -= (int)AIGrid.Grids[x, y].blockType * count;
			}
		}
		x = x0 + 1;
		y = y0 + 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty)
		{
			int count = 0;
			this.checkedGrid2.Clear();
			this.getSameNum(x, y, AIGrid.Grids[x, y].blockType, ref count);
			if (count > 1)
			{
				index.Priority -= (int)AIGrid.Grids[x, y].blockType * count;
			}
		}
	}

	/// <summary>
	/// Scores entries in place from the plan's shape. Blocks of differing types flood from each
	/// cell with their own type, and Num is reset between the two floods. Blocks of one type share
	/// Num and the visited list across both floods.
	/// </summary>
	private void GetPriorityList(List<GridIndex> list)
	{
		if (this.plan.node.GetLength(0) > 1)
		{
			if (this.plan.blocks[0].blockType != this.plan.blocks[1].blockType)
			{
				foreach (GridIndex gi in list)
				{
					gi.Num = 0;
					this.checkedGrid.Clear();
					this.checkSameNum(gi, gi.X, gi.Y, this.plan.blocks[0].blockType);
					gi.Num = 0;
					this.checkedGrid.Clear();
					this.checkSameNum(gi, gi.X + this.plan.node[1, 0], gi.Y + this.plan.node[1, 1], this.plan.blocks[1].blockType);
				}
			}
			else
			{
				foreach (GridIndex gi in list)
				{
					// Num starts at 1 to count the piece's own matching block, so even the first
					// match earns the ×100 bonus.
					gi.Num = 1;
					this.checkedGrid.Clear();
					this.checkSameNum(gi, gi.X, gi.Y, this.plan.blocks[0].blockType);
					this.checkSameNum(gi, gi.X + this.plan.node[1, 0], gi.Y + this.plan.node[1, 1], this.plan.blocks[0].blockType);
					if (gi.Num > 1)
					{
						gi.Priority += (int)this.plan.blocks[0].blockType;
					}
				}
			}
		}
		else
		{
			foreach (GridIndex gi in list)
			{
				gi.Num = 0;
				this.checkedGrid.Clear();
				this.checkSameNum(gi, gi.X, gi.Y, this.plan.blocks[0].blockType);
			}
		}
	}

	/// <summary>
	/// Flood-fills over the six neighbours at offsets (±1, ±1) and (0, ±2), visiting each filled
	/// cell once. A match adds the type value while Num is 0 and 100 times it afterwards, then
	/// recurses; a mismatch subtracts the type value. With type value 2, three matches and one
	/// foreign cell give 2 + 200 + 200 − 2 = 400.
	/// </summary>
	private void checkSameNum(GridIndex index, int x0, int y0, Block.BlockType type)
	{
		int x = x0 - 1;
		int y = y0 - 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && this.checkedGrid.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid.Add(AIGrid.Grids[x, y]);
			if (AIGrid.Grids[x, y].blockType == type)
			{
				if (index.Num++ > 0)
				{
					index.Priority += (int)type * 100;
				}
				else
				{
					index.Priority += (int)type;
				}
				this.checkSameNum(index, x, y, type);
			}
			else
			{
				index.Priority -= (int)type;
			}
		}
		x = x0 - 1;
		y = y0 + 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && this.checkedGrid.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid.Add(AIGrid.Grids[x, y]);
			if (AIGrid.Grids[x, y].blockType == type)
			{
				if (index.Num++ > 0)
				{
					index.Priority += (int)type * 100;
				}
				else
				{
					index.Priority += (int)type;
				}
				this.checkSameNum(index, x, y, type);
			}
			else
			{
				index.Priority -= (int)type;
			}
		}
		x = x0;
		y = y0 - 2;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && this.checkedGrid.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid.Add(AIGrid.Grids[x, y]);
			if (AIGrid.Grids[x, y].blockType == type)
			{
				if (index.Num++ > 0)
				{
					index.Priority += (int)type * 100;
				}
				else
				{
					index.Priority += (int)type;
				}
				this.checkSameNum(index, x, y, type);
			}
			else
			{
				index.Priority -= (int)type;
			}
		}
		x = x0;
		y = y0 + 2;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && this.checkedGrid.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid.Add(AIGrid.Grids[x, y]);
			if (AIGrid.Grids[x, y].blockType == type)
			{
				if (index.Num++ > 0)
				{
					index.Priority += (int)type * 100;
				}
				else
				{
					index.Priority += (int)type;
				}
				this.checkSameNum(index, x, y, type);
			}
			else
			{
				index.Priority -= (int)type;
			}
		}
		x = x0 + 1;
		y = y0 - 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && this.checkedGrid.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid.Add(AIGrid.Grids[x, y]);
			if (AIGrid.Grids[x, y].blockType == type)
			{
				if (index.Num++ > 0)
				{
					index.Priority += (int)type * 100;
				}
				else
				{
					index.Priority += (int)type;
				}
				this.checkSameNum(index, x, y, type);
			}
			else
			{
				index.Priority -= (int)type;
			}
		}
		x = x0 + 1;
		y = y0 + 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && this.checkedGrid.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid.Add(AIGrid.Grids[x, y]);
			if (AIGrid.Grids[x, y].blockType == type)
			{
				if (index.Num++ > 0)
				{
					index.Priority += (int)type * 100;
				}
				else
				{
					index.Priority += (int)type;
				}
				this.checkSameNum(index, x, y, type);
			}
			else
			{
				index.Priority -= (int)type;
			}
		}
	}

	/// <summary>
	/// Counts the connected cells of the given type, marking each in checkedGrid2. The start cell
	/// is not marked first, so a group of 2 or more reports its full size, while a lone cell
	/// reports 0.
	/// </summary>
	private void getSameNum(int x0, int y0, Block.BlockType type, ref int n)
	{
		int x = x0 - 1;
		int y = y0 - 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && AIGrid.Grids[x, y].blockType == type && this.checkedGrid2.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid2.Add(AIGrid.Grids[x, y]);
			n++;
			this.getSameNum(x, y, type, ref n);
		}
		x = x0 - 1;
		y = y0 + 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && AIGrid.Grids[x, y].blockType == type && this.checkedGrid2.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid2.Add(AIGrid.Grids[x, y]);
			n++;
			this.getSameNum(x, y, type, ref n);
		}
		x = x0;
		y = y0 - 2;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && AIGrid.Grids[x, y].blockType == type && this.checkedGrid2.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid2.Add(AIGrid.Grids[x, y]);
			n++;
			this.getSameNum(x, y, type, ref n);
		}
		x = x0;
		y = y0 + 2;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && AIGrid.Grids[x, y].blockType == type && this.checkedGrid2.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid2.Add(AIGrid.Grids[x, y]);
			n++;
			this.getSameNum(x, y, type, ref n);
		}
		x = x0 + 1;
		y = y0 - 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && AIGrid.Grids[x, y].blockType == type && this.checkedGrid2.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid2.Add(AIGrid.Grids[x, y]);
			n++;
			this.getSameNum(x, y, type, ref n);
		}
		x = x0 + 1;
		y = y0 + 1;
		if (!AIGrid.OutIndex(x, y) && AIGrid.Grids[x, y] != null && !AIGrid.Grids[x, y].empty && AIGrid.Grids[x, y].blockType == type && this.checkedGrid2.Find((AIGrid g) => g == AIGrid.Grids[x, y]) == null)
		{
			this.checkedGrid2.Add(AIGrid.Grids[x, y]);
			n++;
			this.getSameNum(x, y, type, ref n);
		}
	}

	/// <summary>
	/// speed follows the score gap. A gap of 25 gives 25/50 = 0.5, so speed is 0.18 + 0.04 = 0.22,
	/// and the full range is 0.10 to 0.26.
	/// </summary>
	public void Refresh(AIPlan p)
	{
		this.plan = p;
		this.plan.transform.localPosition = AIPlan.zeroPosition;
		this.zeroPosition = this.plan.transform.position;
		this.speed = 0.18f + Mathf.Clamp((float)(Global.Score - Global.AIScore) / 50f, -1f, 1f) * 0.08f;
		this.GetEmpty();
	}

	/// <summary>
	/// Keeps each empty cell at which every later block offset lands on an existing empty cell
	/// inside the board. New entries start at Priority 0.
	/// </summary>
	public void GetEmpty()
	{
		this.CD = 0.5f;
		this.EmptyIndexList.Clear();
		int[,] node = this.plan.node;
		foreach (AIGrid grid in AIGrid.Empty)
		{
			bool fits = true;
			for (int i = 1; i < node.GetLength(0); i++)
			{
				int x = grid.X + node[i, 0];
				int y = grid.Y + node[i, 1];
				if (AIGrid.OutIndex(x, y) || AIGrid.Grids[x, y] == null || !AIGrid.Grids[x, y].empty)
				{
					fits = false;
					break;
				}
			}
			if (fits)
			{
				GridIndex item = new GridIndex
				{
					X = grid.X,
					Y = grid.Y
				};
				this.EmptyIndexList.Add(item);
			}
		}
	}

	private IEnumerator ShowFixedGrid()
	{
		foreach (GridIndex index in this.EmptyIndexList)
		{
			AIGrid.Grids[index.X, index.Y].SetColor(Block.BlockType.seven);
		}
		yield return new WaitForSeconds(2f);
		foreach (GridIndex index in this.EmptyIndexList)
		{
			AIGrid.Grids[index.X, index.Y].SetColor(Block.BlockType.none);
		}
		yield break;
	}

	/// <summary>
	/// Resumes thinking on the next eligible step and recreates the coroutine host if Pause or
	/// Remove destroyed it.
	/// </summary>
	public void Run()
	{
		this.CD = 0f;
		this.isPause = false;
		if (AI.coroutineInstance == null)
		{
			AI.coroutineInstance = new GameObject("AICoroutine").AddComponent<EffectTimer>();
		}
	}

	/// <summary>
	/// Destroying the host ends any running think, and clearing onMind keeps a think that never
	/// finished from blocking Run. A dragged plan is snapped back to its rest position.
	/// </summary>
	public void Pause()
	{
		this.CD = 99999f;
		this.isPause = true;
		this.onMind = false;
		if (AI.coroutineInstance != null)
		{
			UnityEngine.Object.DestroyImmediate(AI.coroutineInstance.gameObject);
		}
		this.dragPosition = this.zeroPosition;
		if (this.plan.drag)
		{
			this.plan.transform.localPosition = AIPlan.zeroPosition;
			this.plan.drag = false;
		}
	}

	/// <summary>
	/// The coroutine host is destroyed at once, while Unity's Destroy removes the AI object at the
	/// end of the frame.
	/// </summary>
	public void Remove()
	{
		if (AI.coroutineInstance != null)
		{
			UnityEngine.Object.DestroyImmediate(AI.coroutineInstance.gameObject);
		}
		UnityEngine.Object.Destroy(AI.instance.gameObject);
	}

	public bool useRubbishBin()
	{
		// Range(0, 100) < 70 holds for 70 of the 100 values, so while bins remain the bin is used
		// 30% of the time.
		if (this.BinCount <= 0 || UnityEngine.Random.Range(0, 100) < 70)
		{
			return false;
		}
		this.BinCount--;
		for (int i = 0; i < this.plan.node.GetLength(0); i++)
		{
			Effect.Create2(this.plan.blocks[i].blockType, this.plan.blocks[i].transform.position);
		}
		this.plan.Reflash();
		return true;
	}

	public static MonoBehaviour coroutineInstance;

	public List<GridIndex> EmptyIndexList = new List<GridIndex>();

	/// <summary>
	/// World positions the drag passes through: decoy points from GetPriority, then the final
	/// target.
	/// </summary>
	public List<Vector3> targetPositionList = new List<Vector3>();

	public int BinCount = 3;

	public float lv = 9.5f;

	private float speed = 0.2f;

	public bool isTry;

	private List<GridIndex> EmptyType1 = new List<GridIndex>();

	private List<GridIndex> EmptyType2 = new List<GridIndex>();

	private List<AIGrid> checkedGrid = new List<AIGrid>();

	private List<AIGrid> checkedGrid2 = new List<AIGrid>();
}
