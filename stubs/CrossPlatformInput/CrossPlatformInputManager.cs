// Stand-in for Unity Standard Assets' CrossPlatformInputManager: virtual axes; no scene registers any, so every axis is at rest.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        /// <summary>An axis no virtual control drives reads 0 (at rest).</summary>
        public static float GetAxis(string name) => 0f;
    }
}
