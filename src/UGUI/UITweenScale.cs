/*
 * Animates a Transform's localScale between from and to, with per-axis opt-outs through the ignore
 * flags. OnUpdate writes a linear blend through value, whose setter restores ignored components
 * from the current scale before assigning. Begin starts from the current scale and applies the end
 * at once when the duration is zero or less.
 */
using UnityEngine;

namespace UGUI
{
	/// 缩放动画
	[AddComponentMenu("UI动画/缩放动画")]
	public class UITweenScale : UITweenerBase
	{
		/// 忽略轴线
		[System.Flags]
		public enum EIgnore
		{
			/// 不忽略任何轴
			None = 0,
			/// 忽略X轴
			X = 1 << 0,
			/// 忽略Y轴
			Y = 1 << 1,
			/// 忽略Z轴
			Z = 1 << 2,
		}

		/// 开始缩放值
		public Vector3 from = Vector3.one;
		/// 结束缩放值
		public Vector3 to = Vector3.one;
		/// 忽略的轴
		public EIgnore ignore;

		Transform mTrans;

		/// <summary>
		/// This uses the plain Transform, so unlike the position tween it needs no RectTransform.
		/// </summary>
		public Transform cachedTransform
		{
			get {
				if (mTrans == null)
				{
					mTrans = GetComponent<Transform>();
				}
				return mTrans;
			}
		}

		public Vector3 value
		{
			get
			{
				return cachedTransform.localScale;
			}
			set
			{
				// The current scale is read on every write, even when ignore is None.
				Vector3 currentScale = cachedTransform.localScale;
				if ((ignore & EIgnore.X) != 0)
					value.x = currentScale.x;
				if ((ignore & EIgnore.Y) != 0)
					value.y = currentScale.y;
				if ((ignore & EIgnore.Z) != 0)
					value.z = currentScale.z;
				cachedTransform.localScale = value;
			}
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			// For example, from (1,1,1) to (2,2,1) at factor 0.5 gives (1.5,1.5,1). With ignore
			// set to Y, the Y component keeps whatever the transform already had.
			value = from * (1f - factor) + to * factor;
		}

		/// 开始TweenScale动画
		/// 用于添加动画后，值会立即赋值，持续时间小于等于0则动画失效
		/// <returns>动画类实例</returns>
		/// <param name="go">游戏对象</param>
		/// <param name="duration">动画持续时间</param>
		/// <param name="scale">动画结束值</param>
		public static UITweenScale Begin(GameObject go, float duration, Vector3 scale)
		{
			UITweenScale comp = UITweenerBase.Begin<UITweenScale>(go, duration);
			comp.from = comp.value;
			comp.to = scale;

			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

	}
}
