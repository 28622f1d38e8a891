/*
 * Contract for a host that supplies a default text style on request.
 */
namespace UGUI.XM
{
    public interface IXMObjectHost
    {
        XMTextStyle GetDefaultTextStyle();
    }
}
