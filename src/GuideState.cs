/// <summary>
/// Two guide states: None, the zero default, and EndGuide.
/// </summary>
public enum GuideState
{
    None = 0,
    EndGuide,
}
