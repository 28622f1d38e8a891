/*
 * Base class for gesture detectors. It holds the IGestureResult listeners, and a subclass
 * transforms GestureData in Process_CalGesture; when that returns true, the data goes to each
 * listener. Edits to the listener list made while the list is locked during notification are
 * queued in mAddList and mDeleteList and applied in EndLock. This lets a listener add or remove
 * listeners from inside NotifyGesture without breaking the foreach. Subclasses supply the
 * DetectState that GestureListener matches against its current phase, and a dead zone.
 */
using System;
using System.Collections.Generic;

namespace UGUI
{
	public abstract class GestureDetectBase : IGestureDetect
	{		
		protected abstract EGestureDetectState DetectorState();
		protected abstract int GestureDeadZone();
		
		/// <summary>
		/// mList is the live list; the other two lists hold pending adds and removals while
		/// mLockList is true.
		/// </summary>
		protected List<IGestureResult> mList;
		protected List<IGestureResult> mAddList;
		protected List<IGestureResult> mDeleteList;
		protected bool mLockList;
		
		public GestureDetectBase()
		{
			mList = new List<IGestureResult>();
			mAddList = new List<IGestureResult>();
			mDeleteList = new List<IGestureResult>();
			mLockList = false;
		}
		
		/// <summary>
		/// The indexer and Count reflect only mList, so pending adds do not show until EndLock.
		/// </summary>
		public IGestureResult this[int index]
		{
		    get
		    {
                return mList[index];
		    }
		}
		
		public int Count
		{
		    get
		    {
                return mList.Count;
		    }
		}
		
		/// <returns>The enumerator.</returns>
		public IEnumerator<IGestureResult> GetEnumerator()
		{
			return mList.GetEnumerator();
		}
		
		public void BeginLock()
		{
			mLockList = true;
		}
		
		public void EndLock()
		{
			mLockList = false;
			
			// Adds are applied before removals; a queued removal of an element not in mList does
			// nothing.
			if (mAddList.Count > 0)
			{
				for (int i = 0; i < mAddList.Count; i++)
				{
					mList.Add(mAddList[i]);
				}
				mAddList.Clear();
			}
			
			if (mDeleteList.Count > 0)
			{
				for (int i = 0; i < mDeleteList.Count; i++)
				{
                    mList.Remove(mDeleteList[i]);
				}
				mDeleteList.Clear();
			}
		}
		
		public void Add(IGestureResult element)
		{
			if (!mLockList)
			{
				mList.Add(element);
			}
			else
			{
				mAddList.Add(element);				
			}

		}
		
		public bool Remove(IGestureResult element)
		{
			if (!mLockList)
			{
				// While locked, removing a pending add cancels it at once; otherwise the removal
				// is queued. The result is then true whether or not the element was present.
				return mList.Remove(element);
			}
			else 
			{
                if (mAddList.Count > 0)
				{
					if(mAddList.Remove(element))
					{
						return true;
					}
				}
				mDeleteList.Add(element);
			}
			return true;
		}

		
		public bool Contains(IGestureResult element)
		{
			if (!mLockList)
			{
				return mList.Contains(element);
			}
			else 
			{
				// Sees pending adds but not pending removals, so an element queued for removal
				// still reads as contained until EndLock.
				bool find =  mList.Contains(element);
				if (!find)
				{
                    if (mAddList.Count > 0)
					{
                        find = mAddList.Contains(element);
					}
				}
				return find;
			}
		}
		
		/// <summary>
		/// While locked, every element is queued for removal in EndLock, as Remove does.
		/// </summary>
		public void Clear()
		{
			if (mLockList)
			{
				mAddList.Clear();
				mDeleteList.AddRange(mList);
				return;
			}
			mList.Clear();
			mAddList.Clear();
			mDeleteList.Clear();
		}

		public EGestureDetectState DetectState
		{
			get { return this.DetectorState(); }
		}
		
		public int DeadZone
		{
			get	{ return this.GestureDeadZone(); }		
		}

		protected void Notify_CalGestureResult(GestureData data)
		{
			// The lock keeps listeners that Add or Remove during NotifyGesture from changing mList
			// mid-foreach, which would make the enumerator throw.
			BeginLock();
			foreach (IGestureResult pCallback in mList)
			{
				pCallback.NotifyGesture(data);
			}
			EndLock();
		}
		
		protected virtual bool Process_CalGesture(ref GestureData data) { return false; }
		public void CalculateGesture(GestureData data)
		{
			// The data is passed by ref, so whatever Process_CalGesture writes into it is what the
			// listeners see. The default implementation returns false, so nothing is sent.
			if(Process_CalGesture(ref data))
			{
				Notify_CalGestureResult(data);
			}
		}
		
		/// <summary>
		/// One entry per 45° step, where index i covers angles near 45*i measured with y negated.
		/// Index 2 (90°) is therefore Down.
		/// </summary>
		protected static readonly EGestureDirection[] AngleToDirectionMap = new EGestureDirection[]
		{
			EGestureDirection.Right,
			EGestureDirection.LowerRightDiagonal,
			EGestureDirection.Down,
			EGestureDirection.LowerLeftDiagonal,
			EGestureDirection.Left,
			EGestureDirection.UpperLeftDiagonal,
			EGestureDirection.Up,
			EGestureDirection.UpperRightDiagonal,
		};
	};
}
