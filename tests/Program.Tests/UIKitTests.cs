/*
 * Exercises UI kit pieces directly, with no pages involved. It feeds a GestureListener hand-built
 * gesture events, applies XM text, image and align styles to new UIText, UIImage and rich objects,
 * and delivers a child click to an EventTriggerListener. Results records each reported direction
 * in order. Drag sends begin, then one move followed by a frame tick per step, then end, all on
 * one shared event data. Tests compare the recorded directions, or the components and properties
 * left on the targets.
 */
using System.Collections.Generic;
using UGUI;
using UGUI.XM;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The UI kit's own jobs: gestures, XM styles and child events, called as a game would.
/// </summary>
public class UIKitTests
{
    class Results : IGestureResult
    {
        /// <summary>
        /// Keeps only each gesture's direction, in the order the notifications arrive.
        /// </summary>
        public List<EGestureDirection> mDirs = new List<EGestureDirection>();

        public void NotifyGesture(GestureData data)
        {
            mDirs.Add(data.mDir);
        }
    }

    static GameObject NewGestureListener(Results results)
    {
        GestureListener listener = new GameObject("Gestures").AddComponent<GestureListener>();
        // One frame runs between adding the component and registering the result listener.
        GameHarness.Run(GameHarness.FRAME_TIME);
        listener.AddResultListener(results);
        return listener.gameObject;
    }

    // One touch: down, one move and one frame per step, up.
    static void Drag(GameObject target, params Vector2[] steps)
    {
        // The same data object lasts for the whole touch, so position accumulates the steps. Steps
        // (6,0), (0,8) and (1,0) put it at (6,0), (6,8) and (7,8).
        GestureEventData data = new GestureEventData(EventSystem.current, 0);
        data.mData = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(target, data, GestureEvent.pGestureBeginHandler);
        foreach (Vector2 step in steps)
        {
            // delta carries only the current step, while position holds the running total.
            data.mData.delta = step;
            data.mData.position += step;
            ExecuteEvents.Execute(target, data, GestureEvent.pGestureMoveHandler);
            FrameLoop.Tick(GameHarness.FRAME_TIME);
        }
        ExecuteEvents.Execute(target, data, GestureEvent.pGestureEndHandler);
    }

    static UIText NewLabel()
    {
        return new GameObject("Label").AddComponent<UIText>();
    }

    [Fact]
    public void SwipeReportsItsDirection()
    {
        GameHarness.Reset();
        Results results = new Results();
        GameObject target = NewGestureListener(results);
        // One direction is reported per move. (-20, 1) reads Left and (0, -20) reads Down.
        Drag(target, new Vector2(-20f, 1f));
        Drag(target, new Vector2(0f, -20f));
        Assert.Equal(new[] { EGestureDirection.Left, EGestureDirection.Down }, results.mDirs);
        Assert.Empty(GameHarness.mErrors);
    }

    [Fact]
    public void DragInsideDeadZoneReportsNone()
    {
        GameHarness.Reset();
        Results results = new Results();
        GameObject target = NewGestureListener(results);
        // The dead zone is 10 units of total drag: at 10 it is still None, past it the direction.
        Drag(target, new Vector2(6f, 0f), new Vector2(0f, 8f), new Vector2(1f, 0f));
        // The total drag from the start is length 6 after the first move, exactly 10 (6 by 8)
        // after the second, and about 10.6 after the third, which is the first past the dead zone.
        Assert.Equal(new[] { EGestureDirection.None, EGestureDirection.None, EGestureDirection.Right }, results.mDirs);
    }

    [Fact]
    public void TextStyleFromShadowedTextIsWrittenToUIText()
    {
        GameHarness.Reset();
        Text text = new GameObject("Title").AddComponent<Text>();
        text.font = Resources.Load<Font>("Font/Title");
        text.fontSize = 30;
        text.color = Color.yellow;
        Shadow source = text.gameObject.AddComponent<Shadow>();
        source.effectColor = Color.red;
        source.effectDistance = new Vector2(2f, -2f);
        XMTextStyle outlined = new XMTextStyle();
        outlined.pUseOutline = true;
        outlined.pOutlineColor = Color.black;
        UIText label = NewLabel();

        // CreateFromText takes the font, size, color and Shadow from the Text. CreateFromOther
        // merges that with the outline-only style. SetToText writes the result onto the label
        // through XMObject_Text.
        XMTextStyle.CreateFromOther(XMTextStyle.CreateFromText(text), outlined, null).SetToText(new XMObject_Text(label));

        Assert.Same(text.font, label.pFont);
        Assert.Equal(30, label.pFontSize);
        Assert.Equal(Color.yellow, label.pColor);
        // The label ends with a shadow that matches the source's color and distance, plus a black
        // outline.
        Shadow shadow = Tools.GetEffectShadow(label.gameObject, false);
        Assert.Equal(Color.red, shadow.effectColor);
        Assert.Equal(new Vector2(2f, -2f), shadow.effectDistance);
        Assert.Equal(Color.black, Tools.GetEffectOutline(label.gameObject, false).effectColor);
    }

    [Fact]
    public void FirstSpecifiedStyleWinsInCreateFromOther()
    {
        GameHarness.Reset();
        XMTextStyle first = new XMTextStyle();
        first.pFontSize = 24;
        first.pUseShadow = false;
        XMTextStyle second = new XMTextStyle();
        second.pFontSize = 30;
        second.pColor = Color.red;
        second.pUseShadow = true;
        // Each setting comes from the first style that specifies it: size 24 and no shadow from
        // first, and red only from second. Changing first to 12 afterwards leaves merged at 24, so
        // the values were copied at merge time.
        XMTextStyle merged = XMTextStyle.CreateFromOther(null, first, second);
        first.pFontSize = 12;
        UIText label = NewLabel();

        merged.SetToText(new XMObject_Text(label));

        Assert.Equal(24, label.pFontSize);
        Assert.Equal(Color.red, label.pColor);
        Assert.Null(Tools.GetEffectShadow(label.gameObject, false));
    }

    [Fact]
    public void StyleTurningEffectsOffClearsShadowAndOutline()
    {
        GameHarness.Reset();
        UIText label = NewLabel();
        // The style removes the existing shadow and recolors the existing outline. Once outline is
        // also turned off, no Shadow-derived component is left, and Outline counts as one of
        // those.
        label.SetShadow(Color.red, new Vector2(1f, -1f));
        label.SetOutline(Color.black, new Vector2(1f, 1f));
        XMTextStyle style = new XMTextStyle();
        style.pUseShadow = false;
        style.pUseOutline = true;
        style.pOutlineColor = Color.blue;

        style.SetToText(new XMObject_Text(label));
        Assert.Null(Tools.GetEffectShadow(label.gameObject, false));
        Assert.Equal(Color.blue, Tools.GetEffectOutline(label.gameObject, false).effectColor);

        style.pUseOutline = false;
        style.SetToText(new XMObject_Text(label));
        Assert.Null(Tools.GetEffectOutline(label.gameObject, false));
        Assert.Empty(label.GetComponents<Shadow>());
    }

    [Fact]
    public void ImageAndAlignStylesAreWritten()
    {
        GameHarness.Reset();
        XMImageStyle imageStyle = new XMImageStyle();
        imageStyle.pType = Image.Type.Sliced;
        UIImage image = new GameObject("Icon").AddComponent<UIImage>();
        image.pPreserveAspect = true;
        // The style sets only the type, so pPreserveAspect keeps the true set on the image.
        imageStyle.SetToImage(new XMObject_Image(image));
        Assert.Equal(Image.Type.Sliced, image.pType);
        Assert.True(image.pPreserveAspect);

        UIXMRich rich = new GameObject("Rich").AddComponent<UIXMRich>();
        rich.pDefaultAlignH = XMSAlignH.EType.Right;
        XMLineData line = new XMLineData();
        // The line gets both alignments marked specified: horizontal Right from the rich object's
        // default, and vertical Top, which was never set here.
        XMAlignStyle.CreateFromRich(rich).SetToLineData(line);
        Assert.True(line.pSpecifyAlignH && line.pSpecifyAlignV);
        Assert.Equal(XMSAlignH.EType.Right, line.pSpecifyAlignHValue);
        Assert.Equal(XMSAlignV.EType.Top, line.pSpecifyAlignVValue);
    }

    [Fact]
    public void ChildClickReachesParentListenerWithTheChild()
    {
        GameHarness.Reset();
        GameObject panel = new GameObject("Panel");
        GameObject button = new GameObject("BtnOK");
        button.transform.SetParent(panel.transform);
        EventTriggerListener listener = EventTriggerListener.Get(panel);
        GameObject clicked = null;
        bool ownClick = false;
        listener.onChildPointerClick += (eventData, go) => clicked = go;
        listener.onPointerClick += (eventData, go) => ownClick = true;

        // The event is sent straight to the panel with the button as its child. Execute returns
        // true because the panel has a handler. The child handler receives the button, and the
        // panel's own click handler does not fire.
        ChildEventData data = new ChildEventData(EventSystem.current, new PointerEventData(EventSystem.current), button);
        Assert.True(ExecuteEvents.Execute<IChildPointerClickHandler>(panel, data,
            (handler, eventData) => handler.OnChildPointerClick((ChildEventData)eventData)));

        Assert.Same(button, clicked);
        Assert.False(ownClick);
        Assert.Empty(GameHarness.mErrors);
    }
}
