/*
 * Drives the AI opponent's simulated drag of a piece by moving AI.instance.dragPosition toward a
 * target and picking one of several movement styles at random. putPointShift is the entry point:
 * it stores the plan, the rotate flag and the zero position in fields, takes the last listed
 * target and jitters it, then sets IsArriveExpect by comparing AidScore with AIScore and starts
 * one coroutine on AI.coroutineInstance. Each coroutine moves the drag point with per-frame Lerp
 * steps until it is within 1 unit of its goal. Most paths end in TimesToTargetPos, which does any
 * pending rotation and clears AI.instance.onDrag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIAnimation : MonoBehaviour {

	/// <summary>
	/// This static flag is shared by every instance through IsArriveExpect; when it is true, moves
	/// are slower and pauses are longer.
	/// </summary>
	public static bool isArriveExpect = false;

	public enum ManType
	{
		newPlayer, HighPlayer, MidPlayer,
	}

	/// <summary>
	/// This is the Lerp fraction for one frame, and it is drawn fresh on each read, so the pace
	/// changes from frame to frame. At 0.11, a 100-unit gap falls under 1 unit after about 40
	/// frames, since 0.89^40 ≈ 0.0095.
	/// </summary>
	public float SetSpeed
	{
		get
		{
			if (IsArriveExpect)
			{
				return Random.Range(0.11f, 0.25f);
			}
			else
			{
				return Random.Range(0.26f, 0.32f);
			}
		}
	}

	public Vector3 SetOffset
	{
		get
		{
			// Casting from Vector2 leaves z at 0. The radius is at most (W+H)/4*0.3, so W=H=100
			// gives at most 15.
			return (Vector3)Random.insideUnitCircle * (Grid.W + Grid.H) / 4 * 0.3f;
		}
	}

	public float ThinkTime
	{
		get
		{
			if (IsArriveExpect)
			{
				return Random.Range(0.4f, 1.4f);
			}
			else
			{
				return Random.Range(0.05f, 0.2f);
			}
		}
	}

	public float AidScore
	{
		get
		{
			// ReferScore is scaled by the elapsed part of the 120-second DebateTime, raised to
			// 1.1, and then averaged with the player's score. With PlayerScore 200, ReferScore 400
			// and residualTime 60, this gives 400*0.5^1.1 ≈ 186.6 and (200+186.6)/2 ≈ 193.3.
			return (PlayerScore + ReferScore / Mathf.Pow(DebateTime, 1.1f) * Mathf.Pow(DebateTime - (int)GameControl.residualTime, 1.1f)) / 2;
		}
	}

	private float baseMove;
	private float BaseMove { get { return baseMove; } set { baseMove = value; } }
	private int debateTime;
	/// <summary>
	/// The getter returns 120 whatever value is assigned.
	/// </summary>
	private int DebateTime { get { return 120; } set { debateTime = value; } }

	private float referScore;
	private float ReferScore 
	{
		get 
		{
			return referScore;
		}
	}

	/// <summary>
	/// The method starts at 350, replaces that with the integer mean of the saved war scores if
	/// there are any, and then adds 50. For example, "300" and "401" give 701/2 = 350, so the
	/// result is 400. int.Parse throws on a non-numeric entry.
	/// </summary>
	public void setReferScore()
	{
		referScore = 350;
		List<string> warScores = Global.LoadWarScore();
		if (warScores != null && warScores.Count > 0)
		{
			int refscore = 0;
			for (int i = 0; i < warScores.Count; i++)
			{
				refscore += int.Parse(warScores[i]);
			}
			refscore = refscore / warScores.Count;
			referScore = refscore;
		}
		referScore = referScore + 50;
	}

	public bool IsArriveExpect { get { return isArriveExpect; } set { isArriveExpect = value; } }

	private int lowerScore;
	public int LowerScore { get { return 15; } set { lowerScore = value; } }

	public int PlayerScore
	{
		get
		{
			return Global.Score;
		}
	}

	public int AIScore
	{
		get
		{
			return Global.AIScore;
		}
	}

	public static AIAnimation instance;

    private void Awake()
	{
		instance = this;	
		
		faultRate = 0.02f;
	}

	Vector3 targetPosition;
	float whichAnimation;
	float faultRate;

	AIPlan TwoBlockPlan;

	bool rotate;
	Vector3 zeroPosition;

	public void putPointShift(List<Vector3> targetPosList, AIPlan plan, Vector3 zeroPosition, bool isRotate)
	{
		// backType is fixed, so every call takes the HighPlayer case and sets faultRate to 0.01.
		ManType backType = ManType.HighPlayer;

		switch (backType)
		{
			case ManType.newPlayer:
				faultRate = 0.05f;
				break;
			
			case ManType.HighPlayer:
				faultRate = 0.01f;
				break;

			case ManType.MidPlayer:
				faultRate = 0.03f;
				break;
		}

		// This level later scales the score that BackgroundRun adds for time spent away.
		BackgroundRun.instance.BackRunType = ManType.HighPlayer;

		TwoBlockPlan = plan;
		rotate = isRotate;
		this.zeroPosition = zeroPosition;
		// An empty list starts no coroutine and leaves onDrag and the drag point unchanged.
		if (targetPosList.Count > 0)
		{	
			AI.instance.onDrag = true;
			targetPosition = targetPosList[targetPosList.Count - 1];

			//随机偏移目标点
			targetPosition = RandomTargetPos(targetPosition);

			// If the AI is behind AidScore it plays well: it moves directly 95% of the time and
			// uses short pauses.
			if (AidScore > AIScore)//AIScore控制
			{
				IsArriveExpect = false;
				BaseMove = 0.95f;
			}
			else
			{
				BaseMove = 0.2f;
				IsArriveExpect = true;
			}			

			whichAnimation = Random.Range(0.0f,1.0f);
			// With BaseMove 0.95 and faultRate 0.01, a draw up to 0.95 moves directly, and a draw
			// from 0.99 fakes a fault. Draws in between go to the hover or think branch. A board
			// with fewer than 6 full cells always moves directly.
			if(whichAnimation <= BaseMove || AIGrid.Full.Count < 6)
			{
				AI.coroutineInstance.StartCoroutine(TimesToTargetPos(targetPosition));
			}
			else if(whichAnimation >= 1f - faultRate && whichAnimation <= 1f)
			{
				AI.coroutineInstance.StartCoroutine(PretendFault(targetPosition, zeroPosition));
			}
			else
			{
				// A second draw sends 40% of cases to HoverMove, and 30% of those use three
				// waypoints. The other 60% go to ThinkMove.
				whichAnimation = Random.Range(0f, 1f);
				if(whichAnimation < 0.4f)
				{
					if(Random.Range(0f,1f) < 0.3f)
					{
						AI.coroutineInstance.StartCoroutine(HoverMove(3, targetPosList));
					}
					else
					{
						AI.coroutineInstance.StartCoroutine(HoverMove(2, targetPosList));
					}
				}
				else
				{
					AI.coroutineInstance.StartCoroutine(ThinkMove(targetPosition, zeroPosition));
				}
			}
		}	
	}

	private Vector3 RandomTargetPos(Vector3 targetPosition)
	{
		targetPosition += SetOffset;

		return targetPosition;
	}

	/// <summary>
	/// The method optionally turns the piece at zeroPosition, waits according to IsArriveExpect,
	/// then drags to the target either directly or through a detour point. It ends by setting
	/// onDrag to false.
	/// </summary>
	private IEnumerator TimesToTargetPos (Vector3 targetPosition)
	{
		if (rotate)
		{
			// The flag is cleared first, so a later handoff to this coroutine does not rotate
			// again.
			rotate = false;

			if(Random.Range(0f,1f) < 0.5)
			{
				Vector3 middlePoint = targetPosition + SetOffset * 4;

				while(Vector3.Distance(AI.instance.dragPosition, middlePoint) > 1)
				{
					AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, middlePoint, SetSpeed);
					yield return 1;
				}
				yield return new WaitForSeconds(ThinkTime);
			}			

			while(Vector3.Distance(AI.instance.dragPosition, zeroPosition) > 1)
			{
				// Vector3.Lerp clamps t to 1, so a t of 3 reaches zeroPosition in a single frame.
				AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, zeroPosition, 3);
				yield return 1;
			}

			AI.instance.dragPosition = zeroPosition;
			TwoBlockPlan.transform.position = zeroPosition;

			yield return new WaitForSeconds(0.1f);

			TwoBlockPlan.Rotate ();
			TwoBlockPlan.RotateData();
			yield return new WaitForSeconds (0.4f);
		}

		if(IsArriveExpect)
		{
			yield return new WaitForSeconds(ThinkTime);//bad play
		}
		else
		{
			yield return new WaitForSeconds(Random.Range(0.0f, 0.07f));//good play
		}
		whichAnimation = Random.Range(0f, 1f);
		// The chance of a direct move is (BaseMove+1)/2 - 0.2, which is 0.775 for BaseMove 0.95
		// and 0.4 for BaseMove 0.2.
		if(whichAnimation < (BaseMove + 1) / 2f - 0.2)
		{
			while(Vector3.Distance(AI.instance.dragPosition, targetPosition) > 1f)
			{
				AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, targetPosition, SetSpeed);
				yield return 1;
			}
			yield return new WaitForSeconds(Random.Range(0.02f, 0.07f));
			AI.instance.onDrag = false;
		}
		else
		{
			Vector3 middlePoint = targetPosition + SetOffset * 4;
			while(Vector3.Distance(AI.instance.dragPosition, middlePoint) > 1f)
			{
				AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, middlePoint, SetSpeed);
				yield return 1;
			}
			yield return new WaitForSeconds(Random.Range(0.02f, 0.04f));
			while(Vector3.Distance(AI.instance.dragPosition, targetPosition) > 1f)
			{
				AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, targetPosition, SetSpeed);
				yield return 1;
			}
			yield return new WaitForSeconds(Random.Range(0.02f, 0.07f));
			AI.instance.onDrag = false;

		}
	}

	/// <summary>
	/// The method turns the plan twice, then restarts the drag toward the stored targetPosition
	/// field.
	/// </summary>
	IEnumerator RotateSelf()
	{
		TwoBlockPlan.Rotate();
		yield return new WaitForSeconds (0.4f);
		TwoBlockPlan.Rotate();
		yield return new WaitForSeconds (0.4f);

		AI.coroutineInstance.StartCoroutine(TimesToTargetPos (targetPosition));
	}

	/// <summary>
	/// The drag first visits the third-to-last and second-to-last listed positions, each with a
	/// fresh offset and a ThinkTime pause. It then reaches the last one and hands that offset point
	/// to TimesToTargetPos. A list that is too short skips the waypoints.
	/// </summary>
	IEnumerator HoverMove(int hoverTimes, List<Vector3> tempTargetPosList)
	{
		
		if(hoverTimes == 3)
		{
			
			if(tempTargetPosList.Count >= 3)
			{
				Vector3 targetPosition2 = tempTargetPosList[tempTargetPosList.Count - 3] + SetOffset;
				Vector3 targetPosition1 = tempTargetPosList[tempTargetPosList.Count - 2] + SetOffset;
				Vector3 targetPosition = tempTargetPosList[tempTargetPosList.Count - 1] + SetOffset;
				
				while(Vector3.Distance(AI.instance.dragPosition, targetPosition2) > 1f)
				{
					AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, targetPosition2, SetSpeed);
					yield return 1;
				}
				yield return new WaitForSeconds(ThinkTime);
				while(Vector3.Distance(AI.instance.dragPosition, targetPosition1) > 1f)
				{
					AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, targetPosition1, SetSpeed);
					yield return 1;
				}
				yield return new WaitForSeconds(ThinkTime);
				while(Vector3.Distance(AI.instance.dragPosition, targetPosition) > 1f)
				{
					AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, targetPosition, SetSpeed);
					yield return 1;
				}
				
				AI.coroutineInstance.StartCoroutine(TimesToTargetPos(targetPosition));
				
			}
			else
			{
				Vector3 targetPosition = tempTargetPosList[tempTargetPosList.Count - 1] + SetOffset;
				AI.coroutineInstance.StartCoroutine(TimesToTargetPos(targetPosition));
			}
			
		}
		else if(hoverTimes == 2)
		{
			
			if(tempTargetPosList.Count >= 2)
			{				
				Vector3 targetPosition1 = tempTargetPosList[tempTargetPosList.Count - 2] + SetOffset;
				Vector3 targetPosition = tempTargetPosList[tempTargetPosList.Count - 1] + SetOffset;
				

				while(Vector3.Distance(AI.instance.dragPosition, targetPosition1) > 1f)
				{
					AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, targetPosition1, SetSpeed);
					yield return 1;
				}
				yield return new WaitForSeconds(ThinkTime);
				while(Vector3.Distance(AI.instance.dragPosition, targetPosition) > 1f)
				{
					AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, targetPosition, SetSpeed);
					yield return 1;
				}
				
				AI.coroutineInstance.StartCoroutine(TimesToTargetPos(targetPosition));
				
			}
			else
			{
				Vector3 targetPosition = tempTargetPosList[tempTargetPosList.Count - 1] + SetOffset;
				
				AI.coroutineInstance.StartCoroutine(TimesToTargetPos(targetPosition));
			}
			
		}
	}

	IEnumerator PretendFault(Vector3 targetPosition, Vector3 zeroPosition)
	{
		// The two shifts have opposite signs and are a fifth to a sixth of AIGrid.H in size, so
		// the drag overshoots diagonally.
		float Shifting1 = Random.Range(AIGrid.H/5f, AIGrid.H/6f);
		float Shifting2 = Random.Range(-AIGrid.H/6f, -AIGrid.H/5f);

		Vector3 FaultPosition;
		if(Random.Range(0f,1f) < 0.5f)
		{
			FaultPosition = new Vector3(targetPosition.x+Shifting1, targetPosition.y+Shifting2, targetPosition.z);//location z
		}
		else
		{
			FaultPosition = new Vector3(targetPosition.x+Shifting2, targetPosition.y+Shifting1, targetPosition.z);//location z
		}

		while(Vector3.Distance(AI.instance.dragPosition, FaultPosition) > 1)
		{
			AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, FaultPosition, SetSpeed);
			yield return 1;
		}
		// After overshooting, the drag point and the plan snap back to zeroPosition before the
		// real move is retried.
		AI.instance.dragPosition = zeroPosition;
		TwoBlockPlan.transform.position = zeroPosition;
		yield return new WaitForSeconds(Random.Range(0.06f, 0.2f));
		AI.coroutineInstance.StartCoroutine(TimesToTargetPos(targetPosition));
	}

	IEnumerator ThinkMove(Vector3 targetPosition,Vector3 zeroPosition)
	{
		// The integer Random.Range excludes its upper bound, so x falls in 900–1099 and y in
		// 100–199.
		Vector3 ThinkPoint = new Vector3((float)Random.Range (900, 1100),(float)Random.Range (100, 200),zeroPosition.z);
		while (Vector3.Distance(AI.instance.dragPosition, ThinkPoint) > 1)
		{
			AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, ThinkPoint , SetSpeed);
			yield return 1;
		}
		float tempRandom = Random.Range (0f,1f);
		yield return new WaitForSeconds(ThinkTime);
		int maxPointNum = 0;
		while (tempRandom < 0.4f) 
		{
			maxPointNum ++;
			ThinkPoint = new Vector3((float)Random.Range (900, 1100),(float)Random.Range (100, 300),zeroPosition.z);
			while (Vector3.Distance(AI.instance.dragPosition, ThinkPoint) > 1)
			{
				AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, ThinkPoint , SetSpeed);
				yield return 1;
			}
			yield return new WaitForSeconds(ThinkTime); 
			// The integer overload returns 0 to maxPointNum+1, so the loop continues only on 0.
			// After the first extra point that chance is 1 in 3, and the break caps the extra
			// points at 2.
			tempRandom = Random.Range (0, maxPointNum+2);
			if(maxPointNum >= 2)
				break;

		}
		while(Vector3.Distance(AI.instance.dragPosition, targetPosition) > 1)
		{
			AI.instance.dragPosition = Vector3.Lerp(AI.instance.dragPosition, targetPosition, SetSpeed);
			yield return 1;
		}
		// A piece that is to be turned goes on through TimesToTargetPos, which turns it.
		if (rotate)
			AI.coroutineInstance.StartCoroutine(TimesToTargetPos(targetPosition));
		else
			AI.instance.onDrag = false;
	}
}
