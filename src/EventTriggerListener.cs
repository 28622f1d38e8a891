/*
 * Exposes the Unity EventSystem callbacks of its GameObject as public delegate fields, so other
 * code can react to UI input without writing its own handler class. Callers fetch or attach the
 * single instance through Get, then assign or combine delegates such as onPointerClick. Each
 * override of the inherited EventTrigger methods checks its delegate for null and, if one is set,
 * passes on the event data along with this listener's gameObject. A second set of onChild
 * delegates is driven through the IChild handler interfaces: the pointer ones take their data and
 * object from a UGUI.ChildEventData, and the selection ones report the EventSystem's selected
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// UIEventListener用来监听UI事件(增加静态方法Get(GameObject go))
/// </summary>
public class EventTriggerListener : EventTrigger, IEventSystemHandler
	, IChildPointerEnterHandler, IChildPointerExitHandler
	, IChildPointerDownHandler, IChildPointerUpHandler
	, IChildPointerClickHandler
	, IChildBeginDragHandler, IChildInitializePotentialDragHandler
	, IChildDragHandler, IChildEndDragHandler
	, IChildDropHandler, IChildScrollHandler
	, IChildUpdateSelectedHandler, IChildSelectHandler, IChildDeselectHandler, IChildMoveHandler
	, IChildSubmitHandler, IChildCancelHandler
{
	/// <summary>
	/// 监听者包含的函数委托(按钮消息)
	/// </summary>
	public delegate void VoidPointerDelegate(PointerEventData eventData, GameObject go);
	/// <summary>
	/// 监听者包含的函数委托
	/// </summary>
	public delegate void VoidBaseDelegate(BaseEventData eventData, GameObject go);
	/// <summary>
	/// 监听者包含的函数委托
	/// </summary>
	public delegate void VoidAxisDelegate(AxisEventData eventData, GameObject go);

	/// <summary>
	/// These are plain public delegate fields rather than events, so each stays null until
	/// something subscribes, assigning with = drops earlier subscribers, and += keeps them.
	/// </summary>
	public VoidPointerDelegate onPointerEnter;
	public VoidPointerDelegate onPointerExit;
	public VoidPointerDelegate onDrag;
	public VoidPointerDelegate onDrop;
	public VoidPointerDelegate onPointerDown;
	public VoidPointerDelegate onPointerUp;
	public VoidPointerDelegate onPointerClick;
	public VoidBaseDelegate onSelect;
	public VoidBaseDelegate onDeselect;
	public VoidPointerDelegate onScroll;
	public VoidAxisDelegate onMove;
	public VoidBaseDelegate onUpdateSelected;
	public VoidPointerDelegate onInitializePotentialDrag;
	public VoidPointerDelegate onBeginDrag;
	public VoidPointerDelegate onEndDrag;
	public VoidBaseDelegate onSubmit;
	public VoidBaseDelegate onCancel;

	/// <summary>
	/// A null object yields null. Otherwise the existing component is reused and one is added only
	/// when none is present, so repeated calls share one set of delegates.
	/// </summary>
	public static EventTriggerListener Get(GameObject go)
	{
		if(go == null)
			return null;
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null) listener = go.AddComponent<EventTriggerListener>();
		return listener;
	}

	/// <summary>
	/// The overrides never call base, so entries in the inherited triggers list, as set up in the
	/// Inspector, are not run for these events.
	/// </summary>
	public override void OnPointerEnter(PointerEventData eventData)
	{
		// The null check keeps an event with no subscriber from throwing, and every handler below
		// repeats it.
		if (onPointerEnter != null)
		{
			onPointerEnter(eventData, gameObject);
		}
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		if (onPointerExit != null)
		{
			onPointerExit(eventData, gameObject);
		}
	}

	public override void OnDrag(PointerEventData eventData)
	{
		if (onDrag != null)
		{
			onDrag(eventData, gameObject);
		}
	}

	public override void OnDrop(PointerEventData eventData)
	{
		if (onDrop != null)
		{
			onDrop(eventData, gameObject);
		}
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		if (onPointerDown != null)
		{
			onPointerDown(eventData, gameObject);
		}
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		if (onPointerUp != null)
		{
			onPointerUp(eventData, gameObject);
		}
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		if (onPointerClick != null)
		{
			onPointerClick(eventData, gameObject);
		}
	}

	/// <summary>
	/// Selection events carry only BaseEventData, so the delegate's first argument is typed as the
	/// base class.
	/// </summary>
	public override void OnSelect(BaseEventData eventData)
	{
		if (onSelect != null)
		{
			onSelect(eventData, gameObject);
		}
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		if (onDeselect != null)
		{
			onDeselect(eventData, gameObject);
		}
	}

	public override void OnScroll(PointerEventData eventData)
	{
		if (onScroll != null)
		{
			onScroll(eventData, gameObject);
		}
	}

	/// <summary>
	/// AxisEventData carries moveDir and moveVector, which describe keyboard or gamepad navigation
	/// rather than pointer input.
	/// </summary>
	public override void OnMove(AxisEventData eventData)
	{
		if (onMove != null)
		{
			onMove(eventData, gameObject);
		}
	}

	public override void OnUpdateSelected(BaseEventData eventData)
	{
		if (onUpdateSelected != null)
		{
			onUpdateSelected(eventData, gameObject);
		}
	}

	/// <summary>
	/// This is raised when a drag may start, before the drag threshold decides whether OnBeginDrag
	/// follows.
	/// </summary>
	public override void OnInitializePotentialDrag(PointerEventData eventData)
	{
		if (onInitializePotentialDrag != null)
		{
			onInitializePotentialDrag(eventData, gameObject);
		}
	}


	public override void OnBeginDrag(PointerEventData eventData)
	{
		if (onBeginDrag != null)
		{
			onBeginDrag(eventData, gameObject);
		}
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		if (onEndDrag != null)
		{
			onEndDrag(eventData, gameObject);
		}
	}

	public override void OnSubmit(BaseEventData eventData)
	{
		if (onSubmit != null)
		{
			onSubmit(eventData, gameObject);
		}
	}

	public override void OnCancel(BaseEventData eventData)
	{
		if (onCancel != null)
		{
			onCancel(eventData, gameObject);
		}
	}

	/// <summary>
	/// The OnChild methods below only ever invoke these onChild fields and never the direct
	/// delegates above, so the two sets are subscribed separately.
	/// </summary>
	public VoidPointerDelegate onChildPointerEnter;
	public VoidPointerDelegate onChildPointerExit;
	public VoidPointerDelegate onChildDrag;
	public VoidPointerDelegate onChildDrop;
	public VoidPointerDelegate onChildPointerDown;
	public VoidPointerDelegate onChildPointerUp;
	public VoidPointerDelegate onChildPointerClick;
	public VoidBaseDelegate onChildSelect;
	public VoidBaseDelegate onChildDeselect;
	public VoidPointerDelegate onChildScroll;
	public VoidAxisDelegate onChildMove;
	public VoidBaseDelegate onChildUpdateSelected;
	public VoidPointerDelegate onChildInitializePotentialDrag;
	public VoidPointerDelegate onChildBeginDrag;
	public VoidPointerDelegate onChildEndDrag;
	public VoidBaseDelegate onChildSubmit;
	public VoidBaseDelegate onChildCancel;

	/// <summary>
	/// The second argument is eventData.pEventReceiveObject, the object named by the
	/// ChildEventData, not the listener's own gameObject.
	/// </summary>
	public virtual void OnChildPointerEnter(UGUI.ChildEventData eventData)
	{
		if (onChildPointerEnter != null)
		{
			onChildPointerEnter(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildPointerExit(UGUI.ChildEventData eventData)
	{
		if (onChildPointerExit != null)
		{
			onChildPointerExit(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}


	public virtual void OnChildPointerDown(UGUI.ChildEventData eventData)
	{
		if (onChildPointerDown != null)
		{
			onChildPointerDown(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildPointerUp(UGUI.ChildEventData eventData)
	{
		if (onChildPointerUp != null)
		{
			onChildPointerUp(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildPointerClick(UGUI.ChildEventData eventData)
	{
		if (onChildPointerClick != null)
		{
			onChildPointerClick(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildBeginDrag(UGUI.ChildEventData eventData)
	{
		if (onChildBeginDrag != null)
		{
			onChildBeginDrag(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildInitializePotentialDrag(UGUI.ChildEventData eventData)
	{
		if (onChildInitializePotentialDrag != null)
		{
			onChildInitializePotentialDrag(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildDrag(UGUI.ChildEventData eventData)
	{
		if (onChildDrag != null)
		{
			onChildDrag(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildEndDrag(UGUI.ChildEventData eventData)
	{
		if (onChildEndDrag != null)
		{
			onChildEndDrag(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildDrop(UGUI.ChildEventData eventData)
	{
		if (onChildDrop != null)
		{
			onChildDrop(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	public virtual void OnChildScroll(UGUI.ChildEventData eventData)
	{
		if (onChildScroll != null)
		{
			onChildScroll(eventData.pPointData, eventData.pEventReceiveObject);
		}
	}

	/// <summary>
	/// Child selection events receive plain BaseEventData, so the object argument is
	/// eventData.selectedObject, the EventSystem's currently selected GameObject at dispatch time.
	/// </summary>
	public virtual void OnChildUpdateSelected(BaseEventData eventData)
	{
		if (onChildUpdateSelected != null)
		{
			onChildUpdateSelected(eventData, eventData.selectedObject);
		}
	}

	public virtual void OnChildSelect(BaseEventData eventData)
	{
		if (onChildSelect != null)
		{
			onChildSelect(eventData, eventData.selectedObject);
		}
	}

	public virtual void OnChildDeselect(BaseEventData eventData)
	{
		if (onChildDeselect != null)
		{
			onChildDeselect(eventData, eventData.selectedObject);
		}
	}

	public virtual void OnChildMove(AxisEventData eventData)
	{
		if (onChildMove != null)
		{
			onChildMove(eventData, gameObject);
		}
	}

	public virtual void OnChildSubmit(BaseEventData eventData)
	{
		if (onChildSubmit != null)
		{
			onChildSubmit(eventData, eventData.selectedObject);
		}
	}

	/// <summary>
	/// As with the other child selection events, a null selectedObject is passed through unchanged
	/// when nothing is selected.
	/// </summary>
	public virtual void OnChildCancel(BaseEventData eventData)
	{
		if (onChildCancel != null)
		{
			onChildCancel(eventData, eventData.selectedObject);
		}
	}
}
