// The UI kit's own jobs, as a game would call them: gestures, XM styles, child events.
using UGUI;
using UGUI.XM;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Receives gesture results and logs only those with a direction; a gesture whose direction is None
/// prints nothing.
/// </summary>
class SwipePrinter : IGestureResult
{
    public void NotifyGesture(GestureData data)
    {
        if (data.mDir != EGestureDirection.None)
        {
            Debug.Log("swipe " + data.mDir + " offset " + data.mDragOffset);
        }
    }
}

static class Example
{
    static void Main()
    {
        // Gestures: the listener's Start makes its detector; each frame its Update runs it.
        GestureListener listener = new GameObject("Gestures").AddComponent<GestureListener>();
        // A frame is ticked before AddResultListener so the listener's Start, which makes the
        // detector, has run.
        FrameLoop.Tick(1f / 30f);
        listener.AddResultListener(new SwipePrinter());
        // Each of the three moves steps by (-20, 2), a swipe of (-60, 6) in all, mostly leftward;
        // the next swipe, on touch 1, goes (3, 75), mostly upward.
        Swipe(listener.gameObject, 0, new Vector2(-20f, 2f));
        Swipe(listener.gameObject, 1, new Vector2(1f, 25f));

        // Text style: read from a Text with a shadow, merged under a style of our own.
        Text title = new GameObject("Title").AddComponent<Text>();
        title.font = Resources.Load<Font>("Font/Title");
        title.fontSize = 30;
        title.color = Color.yellow;
        title.gameObject.AddComponent<Shadow>().effectDistance = new Vector2(2f, -2f);
        XMTextStyle mine = new XMTextStyle();
        mine.pFontSize = 24;
        mine.pUseOutline = true;
        mine.pOutlineColor = Color.black;
        XMTextStyle style = XMTextStyle.CreateFromOther(mine, XMTextStyle.CreateFromText(title), null);
        UIText label = new GameObject("Label").AddComponent<UIText>();
        // SetToText takes the label wrapped in an XMObject_Text, not the UIText itself.
        style.SetToText(new XMObject_Text(label));
        // Both effects are fetched after SetToText, so the log shows what the merged style put on
        // the label.
        Shadow shadow = Tools.GetEffectShadow(label.gameObject, false);
        Outline outline = Tools.GetEffectOutline(label.gameObject, false);
        Debug.Log("text font " + label.pFont.name + " size " + label.pFontSize + " colour " + label.pColor);
        Debug.Log("text shadow " + shadow.effectColor + " " + shadow.effectDistance
            + ", outline " + outline.effectColor + " " + outline.effectDistance);

        // Image and alignment styles.
        XMImageStyle imageStyle = new XMImageStyle();
        imageStyle.pType = Image.Type.Sliced;
        imageStyle.pPreserveAspect = true;
        UIImage icon = new GameObject("Icon").AddComponent<UIImage>();
        imageStyle.SetToImage(new XMObject_Image(icon));
        Debug.Log("image type " + icon.pType + " preserveAspect " + icon.pPreserveAspect);
        UIXMRich rich = new GameObject("Rich").AddComponent<UIXMRich>();
        rich.pDefaultAlignH = XMSAlignH.EType.Center;
        rich.pDefaultLineAlignV = XMSAlignV.EType.Bottom;
        XMLineData line = new XMLineData();
        // The alignment style is built from the rich text's defaults, Center and Bottom, then
        // written into the line data, whose values are logged.
        XMAlignStyle.CreateFromRich(rich).SetToLineData(line);
        Debug.Log("line align " + line.pSpecifyAlignHValue + " / " + line.pSpecifyAlignVValue);

        // Child events: a click on a child is sent on to its parent's listener.
        GameObject panel = new GameObject("Panel");
        GameObject button = new GameObject("BtnOK");
        button.transform.SetParent(panel.transform);
        // The handler sits on the panel; the button only appears as the child named in the event.
        EventTriggerListener.Get(panel).onChildPointerClick += (eventData, go) => Debug.Log("panel got a click on child " + go.name);
        PointerEventData click = new PointerEventData(EventSystem.current);
        // The event is sent straight to the panel, wrapping the click and the button; the callback
        // casts back to ChildEventData to reach the child.
        ExecuteEvents.Execute<IChildPointerClickHandler>(panel, new ChildEventData(EventSystem.current, click, button),
            (handler, eventData) => handler.OnChildPointerClick((ChildEventData)eventData));
    }

    // One touch: down, three moves of one frame each, up.
    static void Swipe(GameObject target, int touchId, Vector2 step)
    {
        // One data object serves the whole touch, so its position accumulates from (200, 200):
        // after the first swipe it is (140, 206).
        GestureEventData data = new GestureEventData(EventSystem.current, touchId);
        data.mData = new PointerEventData(EventSystem.current);
        data.mData.position = new Vector2(200f, 200f);
        ExecuteEvents.Execute(target, data, GestureEvent.pGestureBeginHandler);
        for (int i = 0; i < 3; i++)
        {
            // Delta is the step of this frame; the position is the running sum of steps.
            data.mData.delta = step;
            data.mData.position += step;
            ExecuteEvents.Execute(target, data, GestureEvent.pGestureMoveHandler);
            // A tick after each move puts every step in its own frame.
            FrameLoop.Tick(1f / 30f);
        }
        ExecuteEvents.Execute(target, data, GestureEvent.pGestureEndHandler);
    }
}
