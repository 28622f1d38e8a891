/*
 * Animates a Slider's value between from and to. The slider is found on this object or else in its
 * children, then cached. OnUpdate writes a linear blend through value, and Begin starts from the
 * slider's current value; for a non-positive duration it applies the end at once and disables
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
	///滑块填充动画
	[AddComponentMenu("UI动画/滑块填充动画")]
	[RequireComponent(typeof(Slider))]
	public class UITweenerSlider : UITweenerBase
	{
		/// 开始位置
		public float from = 0f;
		/// 结束位置
		public float to = 1f;

		protected Slider mSlider;

		public Slider cachedSlider
		{
			get
			{
				if (mSlider == null)
				{
					mSlider = GetComponent<Slider>();
					if (mSlider == null)
					{
						mSlider = GetComponentInChildren<Slider>();
					}
				}
				return mSlider;
			}
		}

		public float value
		{
			get
			{
				return cachedSlider.value;
			}

			set
			{
				// Slider clamps the value to its minValue to maxValue range and rounds it when
				// wholeNumbers is set. It raises onValueChanged whenever an assignment changes the
				// value, so listeners hear every animated step.
				cachedSlider.value = value;
			}
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			// For example, from 0 to 10 at factor 0.35 gives 3.5, which a whole-number slider
			// rounds to 4.
			value = from * (1f - factor) + to * factor;
		}

		/// 开始UITweenerSlider动画
		/// 用于添加动画后，值会立即赋值，持续时间小于等于0则动画失效
		/// <returns>动画类实例</returns>
		/// <param name="go">游戏对象</param>
		/// <param name="duration">动画持续时间</param>
		/// <param name="to">动画结束值</param>
		public static UITweenerSlider Begin(GameObject go, float duration, float to)
		{
			UITweenerSlider comp = UITweenerBase.Begin<UITweenerSlider>(go, duration);
			comp.from = comp.value;
			comp.to = to;

			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

	}
}
