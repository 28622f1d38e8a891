/*
 * Rotates a RectTransform's localRotation by interpolating each Euler angle separately between
 * from and to and rebuilding a quaternion. Begin takes the start from the current rotation's
 * eulerAngles, which Unity reports in the range 0 to 360, and for a non-positive duration samples
 * the end at once and disables itself.
 */
using UnityEngine;

namespace UGUI
{
	/// 旋转动画
	[RequireComponent(typeof(RectTransform))]
	[AddComponentMenu("UI动画/旋转动画")]
	public class UITweenRotation : UITweenerBase
	{
		/// 开始角度
		public Vector3 from;
		/// 结束角度
		public Vector3 to;

		RectTransform mTrans;

		public RectTransform cachedTransform
		{
			get
			{
				if (mTrans == null)
				{
					mTrans = GetComponent<RectTransform>();
				}
				return mTrans;
			}
		}

		public Quaternion value
		{
			get { return cachedTransform.localRotation; }
			set { cachedTransform.localRotation = value; }
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			// Each axis is interpolated numerically. For example, from z 350 to z 10 at factor 0.5
			// gives 180, not 0.
			value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
		}

		/// 旋转动画
		public static UITweenRotation Begin(GameObject go, float duration, Quaternion rot)
		{
			UITweenRotation comp = UITweenerBase.Begin<UITweenRotation>(go, duration);
			comp.from = comp.value.eulerAngles;
			comp.to = rot.eulerAngles;

			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}
	}
}
