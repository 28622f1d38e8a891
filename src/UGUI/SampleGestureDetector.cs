/*
 * A detector that GestureListener runs once per frame while a touch is tracked. While the squared
 * total drag is within the dead zone, it sets data.mDir to None. Otherwise it sets an eight-way
 * swipe direction from the drag since the last frame. Either way it returns true, so listeners are
 * told each frame.
 */
using UnityEngine;

namespace UGUI
{

	public class SampleGestureDetector : GestureDetectBase
	{		
		protected override EGestureDetectState DetectorState()
		{
			return EGestureDetectState.PerFrame;
		}
		
		protected override int GestureDeadZone()
		{
			return 100;
		}
		
		protected override bool Process_CalGesture(ref GestureData data)
		{
			float mag = data.mDragOffset.sqrMagnitude;
			// The dead zone is compared with the squared length, so 100 means a total drag of
			// length 10 or less; an offset of (6,8) gives exactly 100 and yields None.
			if(mag <= this.DeadZone)
			{
				data.mDir = EGestureDirection.None;
				return true;
			}
			
			data.CalculateVel(DetectorState());
			// DetectorState returns PerFrame here, so the per-frame drag picks the direction.
			switch(DetectorState())
			{
			case EGestureDetectState.EndOfTouch:
				data.mDir = GetSwipeDirection(data.mDragOffset.normalized);
				break;
			case EGestureDetectState.PerMove:
				data.mDir = GetSwipeDirection(data.mDragPerMove.normalized);
				break;
			case EGestureDetectState.PerFrame:
				data.mDir = GetSwipeDirection(data.mDragPerUpdate.normalized);
				break;
			}
			return true;
		}

		public EGestureDirection GetSwipeDirection(Vector2 dir, float tolerance)
		{
			// The tolerance is clamped to 0..1 and scales the accepted half-width around each
			// direction, up to 22.5°, with a small floor so the check is never empty.
			float toleranceAngle = Mathf.Max(Mathf.Clamp01(tolerance) * 22.5f, 0.0001f);
			// y is negated, so (1,-1) gives 45°, which maps to LowerRightDiagonal.
			float angleInDegrees = NormalizeAngle360(Mathf.Rad2Deg * Mathf.Atan2(-dir.y, dir.x));	
			// Angles of 337.5° and above wrap to negative values, so they fall into sector 0
			// (Right).
			if (angleInDegrees >= 360 - 22.5f)
			{
				angleInDegrees -= 360;
			}
			for (int i = 0; i < 8; ++i)
			{
				float midpoint = 45 * i;
				// The first sector whose upper edge reaches the angle is chosen, and the angle
				// must lie within the tolerance of that sector's midpoint. With tolerance 0.5
				// (±11.25°), 30° lands in sector 1 (midpoint 45), misses its 33.75° lower bound
				// and gives None.
				if(angleInDegrees <= midpoint + 22.5f)
				{				
					float lowerbound = midpoint - toleranceAngle;
					float upperbound = midpoint + toleranceAngle;
					if (angleInDegrees >= lowerbound &&
					    angleInDegrees <= upperbound)
						return AngleToDirectionMap[i];
					else
						break;
				}
			}
			
			return EGestureDirection.None;
		}

		public float NormalizeAngle360(float angleInDegrees)
		{
			// C#'s % keeps the sign, so -90 stays -90 here and then becomes 270.
			angleInDegrees %= 360f;
			if (angleInDegrees < 0.0f)
			{
				angleInDegrees += 360.0f;
			}
			return angleInDegrees;
		}

		public EGestureDirection GetSwipeDirection(Vector2 dir)
		{
			// Full tolerance covers every angle, so this overload never returns None.
			return GetSwipeDirection(dir, 1.0f);
		}

	};
}
