/*
 * Stretches a RectTransform's sizeDelta between two sizes, blending linearly in OnUpdate and
 * writing through value. Unlike the other tweens, Begin takes an existing UITweenWidthHeight
 * rather than a GameObject, and reads the start size from it.
 */
using UnityEngine;

namespace UGUI
{
	///宽高拉伸
	[AddComponentMenu("UI动画/宽高拉伸")]
	[RequireComponent(typeof(RectTransform))]
	public class UITweenWidthHeight : UITweenerBase
	{
		/// 开始位置
		public Vector2 from = Vector2.zero;
		/// 结束位置
		public Vector2 to = Vector2.zero;
		
		RectTransform mRectTransform;

		public RectTransform cachedRect
		{
			get
			{
				if (mRectTransform == null)
				{
					mRectTransform = GetComponent<RectTransform>();
				}
				return mRectTransform;
			}
		}

		public Vector2 value
		{
			get
			{
				return cachedRect.sizeDelta;
			}

			set
			{
				// sizeDelta is the size relative to the anchor rectangle, so it equals width and
				// height only when the anchors meet at one point.
				cachedRect.sizeDelta = value;
			}
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			// For example, from (100,40) to (200,40) at factor 0.3 gives (130,40).
			value = from * (1f - factor) + to * factor;
		}

		/// 开始TweenWidthHeight动画
		/// 用于添加动画后，值会立即赋值，持续时间小于等于0则动画失效
		/// <returns>动画类实例</returns>
		/// <param name="widget">游戏对象类</param>
		/// <param name="duration">动画持续时间</param>
		/// <param name="size">动画结束值</param>
		public static UITweenWidthHeight Begin(UITweenWidthHeight widget, float duration, Vector2 size)
		{
			// The start value is read from the passed widget, while the tween comes from Begin on
			// that widget's gameObject.
			UITweenWidthHeight comp = UITweenerBase.Begin<UITweenWidthHeight>(widget.gameObject, duration);
			comp.from = widget.value;
			comp.to = size;
			
			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

	}
}
