/*
 * Animates an Image's fillAmount from one amount to another. cachedImage looks on this object
 * first and then in its children, so the tween also works where the Image sits below it. OnUpdate
 * blends linearly, and Begin captures the current fill as the start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UGUI
{
	/// 进度条填充动画
	[AddComponentMenu("UI动画/填充变化")]
	[RequireComponent(typeof(Image))]
	public class UITweenerFill : UITweenerBase
	{
		/// 开始位置
		[Range(0f, 1f)]
		public float from = 0f;
		/// 结束位置
		[Range(0f, 1f)]
		public float to = 1f;

		protected Image mImage;

		public Image cachedImage
		{
			get
			{
				if (mImage == null)
				{
					mImage = GetComponent<Image>();
					if (mImage == null)
					{
						// This lookup runs only when the first one found nothing, and it takes the
						// first Image that GetComponentInChildren returns.
						mImage = GetComponentInChildren<Image>();
					}
				}
				return mImage;
			}
		}
		
		public float value
		{
			get
			{
				return cachedImage.fillAmount;
			}
			
			set
			{
				// Image clamps fillAmount to the range 0 to 1, so a target outside that range is
				// kept in to but is shown as the nearest end.
				cachedImage.fillAmount = value;
			}
		}
		
		protected override void OnUpdate(float factor, bool isFinished)
		{
			// For example, from 0.2 to 1 at factor 0.5 gives 0.6.
			value = from * (1f - factor) + to * factor;
		}
		
		/// 开始UITweenerFill动画
		/// 用于添加动画后，值会立即赋值，持续时间小于等于0则动画失效
		/// <returns>动画类实例</returns>
		/// <param name="go">游戏对象</param>
		/// <param name="duration">动画持续时间</param>
		/// <param name="to">动画结束值</param>
		public static UITweenerFill Begin(GameObject go, float duration, float to)
		{
			UITweenerFill comp = UITweenerBase.Begin<UITweenerFill>(go, duration);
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
