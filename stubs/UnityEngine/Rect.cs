// Stand-in for Unity's UnityEngine.Rect: position and size of a 2D rectangle.
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        private float mX;
        private float mY;
        private float mWidth;
        private float mHeight;

        public Rect(float x, float y, float width, float height)
        {
            mX = x;
            mY = y;
            mWidth = width;
            mHeight = height;
        }

        public float x { get { return mX; } set { mX = value; } }
        public float y { get { return mY; } set { mY = value; } }
        public float width { get { return mWidth; } set { mWidth = value; } }
        public float height { get { return mHeight; } set { mHeight = value; } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mWidth, mHeight);
        }
    }
}
