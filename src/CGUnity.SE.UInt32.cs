namespace CGUnity
{
}

namespace CGUnity.SE
{
    /// <summary>
    /// Holds a uint value (the combo count of LogicGame).
    /// </summary>
    public class UInt32
    {
        private uint mValue;
        public uint pValue { get { return mValue; } set { mValue = value; } }

        public UInt32(uint value)
        {
            mValue = value;
        }
    }
}
