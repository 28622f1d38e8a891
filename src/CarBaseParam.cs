/// <summary>
/// Base stats of the host's vehicle, worked out by LogicGame.GetCarBaseParam from the gun config.
/// </summary>
public class CarBaseParam
{
    float mBaseSpeed;
    public float pBaseSpeed { get { return mBaseSpeed; } set { mBaseSpeed = value; } }
    float mBaseNo2;
    public float pBaseNo2 { get { return mBaseNo2; } set { mBaseNo2 = value; } }
    float mBaseAcc;
    public float pBaseAcc { get { return mBaseAcc; } set { mBaseAcc = value; } }
    float mBaseDrift_1;
    public float pBaseDrift_1 { get { return mBaseDrift_1; } set { mBaseDrift_1 = value; } }
    float mBaseDrift_2;
    public float pBaseDrift_2 { get { return mBaseDrift_2; } set { mBaseDrift_2 = value; } }
}
