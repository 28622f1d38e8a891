// CGCommon and Game hold no type of this part of the game, but its files import them (XMLineStyle.cs, XMStyleAttrBase.cs, UIPRaceMenu.cs), so they are declared here.
namespace CGCommon
{
}

namespace Game
{
}
