/*
 * Moves a chip toward a win or lose target on each physics step once a result is set, speeding up
 * as it goes. SetResult picks the branch and resets the speed to 3. The two point setters choose
 * where each branch heads.
 */
using UnityEngine;

public class MoveChip : MonoBehaviour
{
	Vector2 NowPos;
	Vector2 WinPoint;
	Vector2 LosePoint;
	int result;		//0:none 1:win -1:lose 
	
	float InitialSpeed = 3f;
	float speed;

	void FixedUpdate ()
	{
		// Uses a fixed step of 0.05 instead of the frame time. Speed rises by 0.05 each step, so
		// the first step after SetResult moves 3.05 × 0.05 = 0.1525 units.
		float DeltaTime = 0.05f;
		
		if(result == 1)
		{
			speed += DeltaTime * 1;
			NowPos = Vector2.MoveTowards(this.transform.position,WinPoint,speed * DeltaTime);
			this.transform.position = new Vector3(NowPos.x,NowPos.y,this.transform.position.z);
			
			// Once the chip passes below y -0.72 it drops 10 units and result goes back to 0,
			// which ends the movement. The lose branch has no such exit and keeps calling
			// MoveTowards, which stops at LosePoint.
			if(this.transform.position.y < -0.72f)
			{
				this.transform.position = new Vector3(this.transform.position.x,
																						 this.transform.position.y - 10,
																						 this.transform.position.z);
				result = 0;
			}
		}
		else if(result == -1)
		{
			speed += DeltaTime * 1;
			NowPos = Vector2.MoveTowards(this.transform.position,LosePoint,speed * DeltaTime);
			this.transform.position = new Vector3(NowPos.x,NowPos.y,this.transform.position.z);
		}
	}
	
	private void SetResult(int num)
	{
		result = num;
		speed = InitialSpeed;
	}

	private void SetWinPoint(Vector2 point)
	{
		WinPoint = point;
	}

	private void SetLosePoint(Vector2 point)
	{
		LosePoint = point;
	}
}
