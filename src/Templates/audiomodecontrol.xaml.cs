/*
 * Code-behind for a WPF user control whose constructor loads the control's XAML content through
 * InitializeComponent, which has to run before any named element of the control can be used.
 */
namespace FollowerSkin.Templates
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Flow.Core;
    using Flow.Core.WinSDKHelpers;
    using Flow.Core.Localization;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for AudioModeControl.xaml
    /// </summary>
    public partial class AudioModeControl : UserControl
    {
        public AudioModeControl()
        {
            this.InitializeComponent();
        }

        public void SetAutoMode(bool mode)
        {
        }

        public void SetControlMode()
        {

        }
    }
}
