/// <summary>
/// One cached GameObject's record; LogicGame only declares a field of this type.
/// </summary>
public class GOInfo
{
}
