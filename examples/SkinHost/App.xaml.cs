namespace SkinHost
{
    using System.Windows;
    using Flow.Core;
    using FollowerSkin;

    /// <summary>
    /// The host's part: tells the skin which application loads it
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Set in the constructor, so it holds before any window opens.
            SkinClass.AppType = GlobalDefinitions.AppTypes.Flow;
        }
    }
}
