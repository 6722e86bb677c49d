/*
 * Defines a Button subclass driven by integer dependency properties that can also be set as
 * attached properties, with a ButtonType selector that runs the change handler for the matching
 * kind. The Ssp handler keeps a last-known SSP value in a static field that all instances share,
 * loading it from the registry on the first change and again whenever the squelch bit is set or
 * the value is Unknown. That handler also picks the button's grid column by app type and enables
 * the button only when the registry reports the host microphone. MicPlugStatusChanged applies the
 * same enable rule to a microphone status passed in by its caller.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using Flow.Core;
using Microsoft.Win32;
using GlobalDefs = Flow.Core.GlobalDefinitions;
using WinSDKHelpers = Flow.Core.WinSDKHelpers;
using Flow.Core.Localization;

namespace FollowerSkin.Templates
{
    public partial class OverlayButton : Button
    {
        public OverlayButton()
        {
            InitializeComponent();
        }

        #region Image

        /// <summary>
        /// Defaults to null; ResizerChanged assigns it the resizer image.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image", typeof(ImageSource), typeof(OverlayButton), new UIPropertyMetadata(null));
        public ImageSource Image
        {
            get
            {
                return (ImageSource)GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        #endregion

        #region Mode

        /// <summary>
        /// Registered as attached so GetMode and SetMode can set it on any DependencyObject; the
        /// default is 0.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.RegisterAttached(
            "Mode", typeof(int), typeof(OverlayButton),
            new UIPropertyMetadata(0, new PropertyChangedCallback(ModeChanged)));
        /// <summary>
        /// Has an empty body; ButtonType 1 also routes here.
        /// </summary>
        private static void ModeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public static int GetMode(DependencyObject obj)
        {
            return (int)obj.GetValue(ModeProperty);
        }

        public static void SetMode(DependencyObject obj, int value)
        {
            obj.SetValue(ModeProperty, value);
        }

        public int Mode
        {
            get
            {
                return (int)GetValue(ModeProperty);
            }
            set
            {
                SetValue(ModeProperty, value);
            }
        }

        #endregion

        #region Ssp

        /// <summary>
        /// Static, so the first Ssp change on any instance does the registry load, and later
        /// buttons skip it.
        /// </summary>
        static bool firstSspAccess = true;
        /// <summary>
        /// Holds the last SSP value with the user-set squelch bit cleared; it starts at -1 and is
        /// overwritten on the first change.
        /// </summary>
        static int lastSsp = -1;
        public static readonly DependencyProperty SspProperty = DependencyProperty.RegisterAttached(
            "Ssp", typeof(int), typeof(OverlayButton),
            new UIPropertyMetadata(0, new PropertyChangedCallback(SspChanged)));
        /// <summary>
        /// Reads self.Ssp instead of e.NewValue, so the current Ssp value is used even when
        /// ButtonTypeChanged calls this with ButtonType's change arguments.
        /// </summary>
        private static void SspChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OverlayButton self = sender as OverlayButton;
            if (self == null)
            {
                return;
            }

            // Grab the property and parse out the SSP's squelch state if
            // its present
            GlobalDefs.SspValues value = (GlobalDefs.SspValues)self.Ssp;
            // Unknown is ruled out before the mask test, so an Unknown value never counts as
            // carrying the squelch bit.
            bool hasSetSquelchBit = (value != GlobalDefs.SspValues.Unknown) &&
                ((value & GlobalDefs.SspValues.UserSetSquelchState) == GlobalDefs.SspValues.UserSetSquelchState);

            // Remove the set bit
            if (hasSetSquelchBit)
            {
                value &= ~GlobalDefs.SspValues.UserSetSquelchState;
            }

            // If this is the first access, the squelch bit was set or the value
            // isn't known, we need to pull the old registry value.
            if (firstSspAccess || hasSetSquelchBit || value == GlobalDefs.SspValues.Unknown)
            {
                // Loads SspStatus from the AppSyncKey key under HKLM straight into lastSsp through
                // the ref argument.
                WinSDKHelpers.RegistryUtils.ReadInt32(RegistryHive.LocalMachine,
                    GlobalDefs.AppSyncKey, "SspStatus", ref lastSsp);

                // Kill the bit by ANDing with inverse
                lastSsp &= ~((int)GlobalDefs.SspValues.UserSetSquelchState);

                // Done initializing
                firstSspAccess = false;
            }
            else 
            {
                // Reached only when the value is known and has no squelch bit, so it becomes the
                // last value without a registry read.
                lastSsp = (int)value;
            }

            // Alerts builds put the button in column 3, all other app types in column 2.
            Grid.SetColumn(self, (SkinClass.AppType == GlobalDefs.AppTypes.Alerts ? 3 : 2));

            int micStatus = -1;
            // The microphone state is read again from the registry on each change; it is not
            // cached.
            WinSDKHelpers.RegistryUtils.ReadInt32(RegistryHive.LocalMachine,
                GlobalDefinitions.AppSyncKey, "MicStatus", ref micStatus);
            if (micStatus == (int)GlobalDefinitions.MicValues.External)
            {
                // The tooltip is only set here, never cleared; MicPlugStatusChanged is where it
                // gets reset to null for Host.
                self.ToolTip = LocalizableStrings.NamedStrings.SA_ExternalMicSsp;
            }

            // Only Host enables the button; External or any other reading disables it.
            self.IsEnabled = (micStatus == (int)GlobalDefinitions.MicValues.Host);
        }

        /// <summary>
        /// Host clears the tooltip and enables the button; every other value shows the
        /// external-microphone tooltip and disables the button.
        /// </summary>
        public void MicPlugStatusChanged(GlobalDefs.MicValues mic)
        {
            ToolTip = (mic == GlobalDefs.MicValues.Host) ?
                null : LocalizableStrings.NamedStrings.SA_ExternalMicSsp;
            IsEnabled = (mic == GlobalDefs.MicValues.Host);
        }

        public static int GetSsp(DependencyObject obj)
        {
            return (int)obj.GetValue(SspProperty);
        }

        public static void SetSsp(DependencyObject obj, int value)
        {
            obj.SetValue(SspProperty, value);
        }

        /// <summary>
        /// Setting a different value runs SspChanged, since WPF fires the callback only when the
        /// effective value changes.
        /// </summary>
        public int Ssp
        {
            get
            {
                return (int)GetValue(SspProperty);
            }
            set
            {
                SetValue(SspProperty, value);
            }
        }

        #endregion

        #region Ibnr

        public static readonly DependencyProperty IbnrProperty = DependencyProperty.RegisterAttached(
            "Ibnr", typeof(int), typeof(OverlayButton),
            new UIPropertyMetadata(0, new PropertyChangedCallback(IbnrChanged)));
        /// <summary>
        /// Has an empty body; ButtonType 0 routes here.
        /// </summary>
        private static void IbnrChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public static int GetIbnr(DependencyObject obj)
        {
            return (int)obj.GetValue(IbnrProperty);
        }

        public static void SetIbnr(DependencyObject obj, int value)
        {
            obj.SetValue(IbnrProperty, value);
        }

        public int Ibnr
        {
            get
            {
                return (int)GetValue(IbnrProperty);
            }
            set
            {
                SetValue(IbnrProperty, value);
            }
        }

        #endregion

        #region Resizer

        /// <summary>
        /// The default of -1 means that setting any other value, 0 included, fires ResizerChanged.
        /// </summary>
        public static readonly DependencyProperty ResizerProperty = DependencyProperty.RegisterAttached(
            "Resizer", typeof(int), typeof(OverlayButton),
            new UIPropertyMetadata(-1, new PropertyChangedCallback(ResizerChanged)));
        private static void ResizerChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OverlayButton self = sender as OverlayButton;
            if (self == null)
            {
                return;
            }

            // Ignores the new Resizer value and always loads the same resizer image from the
            // application pack URI.
            self.Image = new BitmapImage(new Uri("pack://application:,,,/FollowerSkin;component/Resources/Resizer.png",
                UriKind.RelativeOrAbsolute));
        }

        public int Resizer
        {
            get
            {
                return (int)GetValue(ResizerProperty);
            }
            set
            {
                SetValue(ResizerProperty, value);
            }
        }

        #endregion

        #region ButtonType

        /// <summary>
        /// Selects which kind of button this is
        /// </summary>
        public static readonly DependencyProperty ButtonTypeProperty = DependencyProperty.RegisterAttached(
            "ButtonType", typeof(int), typeof(OverlayButton),
            new UIPropertyMetadata(-1, new PropertyChangedCallback(ButtonTypeChanged)));

        /// <summary>
        /// Dispatches to the change handler of the selected button kind
        /// </summary>
        private static void ButtonTypeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handlers it calls check the sender type again themselves.
            if (!(sender is OverlayButton))
            {
                return;
            }

            // Values 0 to 3 select Ibnr, Mode, Ssp and Resizer in that order; any other value,
            // such as the default -1, does nothing. The same change arguments are passed on
            // unchanged.
            if ((int)e.NewValue == 0)
            {
                IbnrChanged(sender, e);
            }
            else if ((int)e.NewValue == 1)
            {
                ModeChanged(sender, e);
            }
            else if ((int)e.NewValue == 2)
            {
                SspChanged(sender, e);
            }
            else if ((int)e.NewValue == 3)
            {
                ResizerChanged(sender, e);
            }
        }

        /// <summary>
        /// Attached-property accessors, so XAML can set ButtonType on any element; the callback
        /// acts only on OverlayButton instances.
        /// </summary>
        public static int GetButtonType(DependencyObject obj)
        {
            return (int)obj.GetValue(ButtonTypeProperty);
        }

        public static void SetButtonType(DependencyObject obj, int value)
        {
            obj.SetValue(ButtonTypeProperty, value);
        }

        public int ButtonType
        {
            get
            {
                return (int)GetValue(ButtonTypeProperty);
            }
            set
            {
                SetValue(ButtonTypeProperty, value);
            }
        }

        #endregion
    }
}
