/*
 * Animates the effectDistance offset of a Shadow effect between two 2D vectors. The shadow is
 * found lazily through Tools.GetEffectShadow and cached in mShadow. OnUpdate blends from and to
 * linearly and writes the result through value, and Begin starts from the current distance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
	/// 阴影距离变化
	[AddComponentMenu("UI动画/阴影距离动画(UITweenShadowDistance)")]
	[RequireComponent(typeof(Shadow))]
	public class UITweenShadowDistance : UITweenerBase
	{
		/// 开始位置
		public Vector2 from = Vector2.zero;
		/// 结束位置
		public Vector2 to = Vector2.zero;

		protected Shadow mShadow;

		public Shadow cachedShadow
		{
			get
			{
				if (mShadow == null)
				{
					// The shadow is resolved on first use. If the lookup yields null, every later
					// access repeats it.
					mShadow = Tools.GetEffectShadow(gameObject, false);
				}
				return mShadow;
			}
		}

		public Vector2 value
		{
			get
			{
				return cachedShadow.effectDistance;
			}

			set
			{
				cachedShadow.effectDistance = value;
			}
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			// For example, from (1,-1) to (3,-3) at factor 0.5 gives (2,-2).
			value = from * (1f - factor) + to * factor;
		}

		/// 开始TweenShadowDistance动画
		/// 用于添加动画后，值会立即赋值，持续时间小于等于0则动画失效
		/// <returns>动画类实例</returns>
		/// <param name="go">游戏对象</param>
		/// <param name="duration">动画持续时间</param>
		/// <param name="to">动画结束值</param>
		public static UITweenShadowDistance Begin(GameObject go, float duration, Vector2 to)
		{
			UITweenShadowDistance comp = UITweenerBase.Begin<UITweenShadowDistance>(go, duration);
			comp.from = comp.value;
			comp.to = to;
			
			// For a non-positive duration, the end is sampled immediately and the component is
			// disabled so Unity stops calling its per-frame methods.
			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

	}
}
