namespace Ixverix.DeviceConsole
{
    /// <summary>
    /// 手势探测器    ---- 抽象类，定义了手势探测器应该具有的方法
    /// </summary>
    public abstract class GestureDetector
    {
        /// <summary>
        /// Detectors poll Input here, so this has to run every frame or single-frame events like
        /// key-down or Began are missed.
        /// </summary>
        public abstract void Update();
    }
}
