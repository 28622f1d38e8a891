public enum EBattleMode
{
    MissionMode = 0,
    EndlessMode,
}

public enum ERaceMode
{
    JingSuSaiMode = 0,
    DuiKangSaiMode,
    TaoTaiSaiMode,
    TiaoZhanSaiMode,
    XianShiSaiMode,
}

public enum EComboAction
{
    Drift = 0,
    NoCollide,
    OverOther,
    PassOther,
    PickItem,
    UseNo2,
    UseYinShen,
    UseMaFengWo,
    UseHuDun,
}

/// <summary>
/// Item held from a prop box. LogicGame.PropBoxRandomItem draws 1..3, so None stays 0.
/// </summary>
public enum EPropBoxItem
{
    None = 0,
    DanQi = 1,
    HuDun = 2,
    MaFengWo = 3,
}
