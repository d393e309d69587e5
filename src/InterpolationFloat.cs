/*
 * Moves Value toward Target at a steady speed scaled by Time.deltaTime and snaps to Target on
 * reaching or passing it. The subclass also changes the speed linearly over the duration through
 * an inner interpolator.
 */
using UnityEngine;

public class InterpolationFloat
{
	protected float fValue = 0.0f;
	protected float fTarget = 0.0f;
	protected float fSpeed = 1.0f;
	protected int nDirection = 0;
	protected bool bSkipNext = false;
	public float Value { get { return fValue; } set { fValue = value; } }
	public float Target { get { return fTarget; } 
		// Setting Target equal to Value gives -1, and the next Update snaps and completes.
		set { fTarget = value; nDirection = (fTarget > fValue) ? 1 : -1; } }
	
	public virtual void Update()
	{
		if(nDirection != 0)
		{
			fValue	+= nDirection * fSpeed * Time.deltaTime;
			// Multiplying by the direction lets one overshoot-or-equal test serve both directions.
			if(fValue * nDirection > fTarget * nDirection
			|| Mathf.Approximately(fValue * nDirection, fTarget * nDirection))
			{
				fValue		= fTarget;
				nDirection	= 0;
			}
		}
	}
			
	public void SetComplete() { nDirection = 0; }
	public bool IsComplete() { return (nDirection == 0); }
	/// <summary>
	/// Call this after setting Target and Value: speed = |Target - Value| / duration, so 0 to 10
	/// over 2 s gives 5 per second. A non-positive duration logs an error but still divides.
	/// </summary>
	public virtual void SetDuration(float duration)
	{
		if(duration <= 0)
			Debug.LogError("duration must be positive");
		
		fSpeed = Mathf.Abs(fTarget - fValue) / duration;
	}
	public void SetSkipNextUpdate() 
		{ bSkipNext = true; }
	/// <summary>
	/// Returns true once after SetSkipNextUpdate, then clears the flag.
	/// </summary>
	public bool  GetSkipNextUpdate() 
	{
		bool bRet = bSkipNext;
		bSkipNext = false;
		return bRet;
	}
}

public class IncreaseInterpolationFloat : InterpolationFloat
{
	private InterpolationFloat incSpeed;
	public IncreaseInterpolationFloat()
	{
		incSpeed = new InterpolationFloat();
	}
	
	public override void Update()
	{
		incSpeed.Update();
		fSpeed = incSpeed.Value;
		
		base.Update();
	}
	
	public override void SetDuration(float duration)
	{
		base.SetDuration(duration);
		incSpeed.Value = fSpeed;
	}
	
	/// <summary>
	/// Speed runs linearly from fSpeed - d/2 to fSpeed + d/2, where d = duration * accel. The mean
	/// stays fSpeed, so the distance still takes about the duration. For 0 to 10 in 2 s with accel
	/// 2, speed goes from 3 to 7. The 0.9 clamp keeps the starting speed above zero.
	/// </summary>
	public void SetDuration(float duration, float accel)
	{
		base.SetDuration(duration);
		
		// 최대로 사용가능한 accel은 max / middle(= duration * accel)
		float max		= (2 * fSpeed) / duration;
		float useAccel	= accel;
		if(Mathf.Abs(accel) >= max)
		{
			// 'resultAccel = accel - (useAccel / duration)'에서 resultAccel이 0이 되면 문제가 생기므로,
			// useAccel 값을 조금 줄여줘야 함. (ex: * 0.9f)
			useAccel	= Mathf.Sign(accel) * max * 0.9f;
		}
		
		// 중간 값
		float delta		= duration * useAccel;
		// 중간 값에서 필요에 의해 위상을 맞춘다.
		incSpeed.Value	= fSpeed - (delta * 0.5f);
		
		incSpeed.Target	= incSpeed.Value + delta;
		
		incSpeed.SetDuration(duration);
	}
}
