using UGUI;

namespace UI
{
    //系统弹出框类型
    public enum ESysMsgDlg
    {
        //确定(获得物品,进入副本等)
        OK,
        //取消
        OKCANCEL,
        //yes or no
        YESNO,
        //随便货币不够，现在购买
        BUYCLOSE,
        //提示升级
        GOUPGRADE,
        //选择
        LEFTRIGHT_BTN,
        //两种货币任买一种
        BUY1BUY2CLOSE,
        //赠送
        BUYGIFT,
    };
}
