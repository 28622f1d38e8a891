/*
 * Animates a RectTransform's position from one vector to another, with OnUpdate blending from and
 * to by the factor it receives. The value property is the single read and write point: it targets
 * localPosition or anchoredPosition3D according to localPositionSpace and, on write, keeps any
 * axis named in ignore at its current coordinate. The static Begin overloads take the current
 * value as the start, store the target, and, when duration is zero or negative, sample the end
 * state at once and disable the component.
 */
using UnityEngine;

namespace UGUI
{
	/// UI位置变化
	[AddComponentMenu("UI动画/位置变化")]
	[RequireComponent(typeof(RectTransform))]
	public class UITweenPosition : UITweenerBase
	{
		/// 忽略轴
		[System.Flags]
		public enum EIgnore
		{
			/// <summary>
			/// The flags combine. For example, X | Z = 5 leaves both X and Z untouched while only Y
			/// animates.
			/// </summary>
			None = 0,
			X = 1 << 0,
			Y = 1 << 1,
			Z = 1 << 2,
		};

		/// 开始位置
		public Vector3 from;
		/// 结束位置
		public Vector3 to;
		/// 忽略轴
		public EIgnore ignore = EIgnore.None;
		/// 使用本地坐标空间
		public bool localPositionSpace = false;

		RectTransform mRectTransform;

		public RectTransform cachedTransform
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

		public Vector3 value
		{
			get
			{
				if (localPositionSpace)
				{
					return cachedTransform.localPosition;
				}
				else
				{
					return cachedTransform.anchoredPosition3D;
				}
			}

			set
			{
				if (localPositionSpace)
				{
					// The setter edits its copy of the incoming struct, overwriting ignored axes
					// with the current coordinates before writing the whole vector back.
					if (ignore != EIgnore.None)
					{
						Vector3 currentPos = cachedTransform.localPosition;
						if ((ignore & EIgnore.X) != 0)
							value.x = currentPos.x;
						if ((ignore & EIgnore.Y) != 0)
							value.y = currentPos.y;
						if ((ignore & EIgnore.Z) != 0)
							value.z = currentPos.z;
					}
					cachedTransform.localPosition = value;
				}
				else
				{
					if (ignore != EIgnore.None)
					{
						Vector3 currentPos = cachedTransform.anchoredPosition3D;
						if ((ignore & EIgnore.X) != 0)
							value.x = currentPos.x;
						if ((ignore & EIgnore.Y) != 0)
							value.y = currentPos.y;
						if ((ignore & EIgnore.Z) != 0)
							value.z = currentPos.z;
					}
					cachedTransform.anchoredPosition3D = value;
				}
			}
		}

		void Awake()
		{
			mRectTransform = GetComponent<RectTransform>();
		}

		protected override void OnUpdate(float factor, bool isFinished)
		{
			// This is a linear blend. For example, from (0,0,0) to (100,50,0) at factor 0.25 gives
			// (25,12.5,0).
			value = from * (1f - factor) + to * factor;
		}

		/// 开始TweenPosition动画
		/// 用于添加动画后，值会立即赋值，持续时间小于等于0则动画失效
		/// <returns>动画类实例</returns>
		/// <param name="go">游戏对象</param>
		/// <param name="duration">动画持续时间</param>
		/// <param name="pos">动画结束值</param>
		public static UITweenPosition Begin(GameObject go, float duration, Vector3 pos)
		{
			UITweenPosition comp = UITweenerBase.Begin<UITweenPosition>(go, duration);
			comp.from = comp.value;
			comp.to = pos;

			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

		/// 开始TweenPosition动画
		/// 用于添加动画后，值会立即赋值，持续时间小于等于0则动画失效
		/// <returns>动画类实例</returns>
		/// <param name="go">游戏对象</param>
		/// <param name="duration">动画持续时间</param>
		/// <param name="pos">动画结束值</param>
		/// <param name="localPositionSpace">是否是localPosition修改值</param>
		public static UITweenPosition Begin(GameObject go, float duration, Vector3 pos, bool localPositionSpace)
		{
			UITweenPosition comp = UITweenerBase.Begin<UITweenPosition>(go, duration);
			// localPositionSpace is set before value is read, otherwise from would be captured in
			// the other coordinate space.
			comp.localPositionSpace = localPositionSpace;
			comp.from = comp.value;
			comp.to = pos;

			if (duration <= 0f)
			{
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}

	}
}
