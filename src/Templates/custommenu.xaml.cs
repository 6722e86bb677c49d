/*
 * Code-behind for a resource dictionary of context menu item templates that ties each item's label
 * text to an audio setting stored in the registry. When an item loads, CustomMenu_Loaded reads
 * ModeStatus, SspStatus or IbnrStatus from the AppSyncKey under HKLM and shows a check image on
 * the item that matches the current value. For the two IBNR items it replaces the raw key text
 * "IbnrThisCall" or "IbnrAlways" with a localized enable or disable label and an ON or OFF icon.
 * cpContextMenu_MouseUp later matches those same localized labels to call the SkinClass setters,
 * so Loaded must turn the raw keys into labels before clicks on IBNR items do anything. FindChild
 * finds the named parts inside each item's visual tree.
 */
namespace FollowerSkin.Templates
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Flow.Core;
    using Flow.Core.WinSDKHelpers;
    using Flow.Core.Localization;
    /// <summary>
    /// Interaction logic for CustomMenu.xaml
    /// </summary>
    public partial class CustomMenu : ResourceDictionary
    {
        /// <summary>
        /// Check-mark image of the item that loaded most recently; each call to CustomMenu_Loaded
        /// overwrites it before it is used.
        /// </summary>
        private Image image;

        private void CustomMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // The search starts at sender and includes it, so this finds the ContentPresenter
            // named cpContextMenu inside the item that raised Loaded. Its Content must be a string
            // or null, because every comparison below casts it.
            ContentPresenter contentPresenter = this.FindChild<ContentPresenter>(sender as DependencyObject, "cpContextMenu");
            image = this.FindChild<Image>(sender as DependencyObject, "imgCheck");

            // Starts at -1, and the registry read may overwrite it through ref.
            var originalModeStatus = -1;
            RegistryUtils.ReadInt32(Microsoft.Win32.RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "ModeStatus", ref originalModeStatus);
            // Clears bit 30 so a flag kept there does not block the equality test against the
            // plain mode values. For example, a stored value of mode | 0x40000000 reduces to mode.
            originalModeStatus &= ~(1 << 30);
            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.Movie)
            {
                // Hidden rather than Collapsed keeps the image's layout space, so the labels of
                // checked and unchecked items stay aligned.
                this.image.Visibility = (originalModeStatus == (int)GlobalDefinitions.OutputModeValues.AOM_MOVIE) ? Visibility.Visible : Visibility.Hidden;
            }
            else if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.Music)
            {
                this.image.Visibility = (originalModeStatus == (int)GlobalDefinitions.OutputModeValues.AOM_MUSIC) ? Visibility.Visible : Visibility.Hidden;
            }
            else if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.Voice)
            {
                this.image.Visibility = (originalModeStatus == (int)GlobalDefinitions.OutputModeValues.AOM_VOICE) ? Visibility.Visible : Visibility.Hidden;
            }

            var originalSspStatus = -1;
            RegistryUtils.ReadInt32(Microsoft.Win32.RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "SspStatus", ref originalSspStatus);
            // Strips the UserSetSquelchState bits so only the SSP mode itself is compared.
            originalSspStatus &= ~(int)GlobalDefinitions.SspValues.UserSetSquelchState;
            // This chain is separate from the output-mode chain above, and a label matches at most
            // one of them. For an item that matches neither chain, the image visibility is left as
            // it is.
            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.SA_OnlyMyVoice)
            {
                this.image.Visibility = (originalSspStatus == (int)GlobalDefinitions.SspValues.SSP_ONLY_ME) ? Visibility.Visible : Visibility.Hidden;
            }
            else if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.Bypass)
            {
                this.image.Visibility = (originalSspStatus == (int)GlobalDefinitions.SspValues.SSP_BYPASS) ? Visibility.Visible : Visibility.Hidden;
            }
            else if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.SA_MultipleVoices)
            {
                this.image.Visibility = (originalSspStatus == (int)GlobalDefinitions.SspValues.SSP_OTHERS) ? Visibility.Visible : Visibility.Hidden;
            }

            // "IbnrThisCall" is the raw text the template starts with. After this branch replaces
            // it with a localized label, a later Loaded on the same item matches none of these
            // branches, and the label and icon stay as they are.
            if ((string)contentPresenter.Content == "IbnrThisCall")
            {
                var originalIbnrStatus = -1;
                RegistryUtils.ReadInt32(Microsoft.Win32.RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "IbnrStatus", ref originalIbnrStatus);
                var menuIcon = this.FindChild<ContentPresenter>(sender as DependencyObject, "cpMenuIcon");
                // The test is true only when every bit of IBNR_CALL is set in the stored status,
                // not just some of them.
                var toggle = (originalIbnrStatus & (int)GlobalDefinitions.IbnrValues.IBNR_CALL) == (int)GlobalDefinitions.IbnrValues.IBNR_CALL;
                ((Image)menuIcon.Content).Source = (toggle) ? new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/IBNR-ON.png", System.UriKind.RelativeOrAbsolute)) : new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/IBNR-OFF.png", System.UriKind.RelativeOrAbsolute));
                // The label names the action a click will take: when IBNR is on for the call, the
                // item offers to disable it.
                contentPresenter.Content = (toggle) ? LocalizableStrings.NamedStrings.ThisCallIbnrDisable : LocalizableStrings.NamedStrings.ThisCallIbnrEnable;
                // Toggle items show their state through the icon, so the check mark is hidden for
                // them.
                this.image.Visibility = Visibility.Hidden;
                // The margin is left 17, top 0, right 36, bottom 0.
                contentPresenter.Margin = new Thickness(17, 0, 36, 0);
            }
            else if ((string)contentPresenter.Content == "IbnrAlways")
            {
                var originalIbnrStatus = -1;
                RegistryUtils.ReadInt32(Microsoft.Win32.RegistryHive.LocalMachine, GlobalDefinitions.AppSyncKey, "IbnrStatus", ref originalIbnrStatus);
                var menuIcon = this.FindChild<ContentPresenter>(sender as DependencyObject, "cpMenuIcon");
                // This branch works like the per-call branch, except that it tests the IBNR_ON
                // bits.
                var toggle = (originalIbnrStatus & (int)GlobalDefinitions.IbnrValues.IBNR_ON) == (int)GlobalDefinitions.IbnrValues.IBNR_ON;
                ((Image)menuIcon.Content).Source = (toggle) ? new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/IBNR-ON.png", System.UriKind.RelativeOrAbsolute)) : new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/IBNR-OFF.png", System.UriKind.RelativeOrAbsolute));
                contentPresenter.Content = (toggle) ? LocalizableStrings.NamedStrings.AlwaysDisableIbnr : LocalizableStrings.NamedStrings.AlwaysEnableIbnr;
                this.image.Visibility = Visibility.Hidden;
                contentPresenter.Margin = new Thickness(17, 0, 36, 0);
            }
        }

        /// <summary>
        /// The first label that matches decides the action, and every branch returns. For mode and
        /// SSP items this only calls the SkinClass setter, and the check images are not updated
        /// here. For IBNR items the branch also swaps the label and icon, so the next click takes
        /// the opposite branch.
        /// </summary>
        private void cpContextMenu_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ContentPresenter contentPresenter = this.FindChild<ContentPresenter>(sender as DependencyObject, "cpContextMenu");
            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.Movie)
            {
                SkinClass.SetOutputMode(GlobalDefinitions.OutputModeValues.AOM_MOVIE);
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.Music)
            {
                SkinClass.SetOutputMode(GlobalDefinitions.OutputModeValues.AOM_MUSIC);
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.Voice)
            {
                SkinClass.SetOutputMode(GlobalDefinitions.OutputModeValues.AOM_VOICE);
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.SA_OnlyMyVoice)
            {
                SkinClass.SetSspMode(GlobalDefinitions.SspValues.SSP_ONLY_ME);
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.Bypass)
            {
                SkinClass.SetSspMode(GlobalDefinitions.SspValues.SSP_BYPASS);
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.SA_MultipleVoices)
            {
                SkinClass.SetSspMode(GlobalDefinitions.SspValues.SSP_OTHERS);
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.ThisCallIbnrDisable)
            {
                // Turns off IBNR for the current call, then shows the Enable label and the OFF
                // icon, so the item now offers the reverse action. Because the branch returns, the
                // new label is not matched again during the same click.
                SkinClass.SetIbnrMode(GlobalDefinitions.IbnrValues.IBNR_CALL_OFF, true);
                contentPresenter.Content = LocalizableStrings.NamedStrings.ThisCallIbnrEnable;
                var menuIcon = this.FindChild<ContentPresenter>(sender as DependencyObject, "cpMenuIcon");
                ((Image)menuIcon.Content).Source = new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/IBNR-OFF.png", System.UriKind.RelativeOrAbsolute));
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.ThisCallIbnrEnable)
            {
                // This is the reverse of the branch above. It turns on IBNR for the call and shows
                // the Disable label with the ON icon.
                SkinClass.SetIbnrMode(GlobalDefinitions.IbnrValues.IBNR_CALL, true);
                contentPresenter.Content = LocalizableStrings.NamedStrings.ThisCallIbnrDisable;
                var menuIcon = this.FindChild<ContentPresenter>(sender as DependencyObject, "cpMenuIcon");
                ((Image)menuIcon.Content).Source = new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/IBNR-ON.png", System.UriKind.RelativeOrAbsolute));
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.AlwaysDisableIbnr)
            {
                // The always-on setting uses IBNR_OFF and IBNR_ON in the same way that the
                // per-call pair uses IBNR_CALL_OFF and IBNR_CALL.
                SkinClass.SetIbnrMode(GlobalDefinitions.IbnrValues.IBNR_OFF, true);
                contentPresenter.Content = LocalizableStrings.NamedStrings.AlwaysEnableIbnr;
                var menuIcon = this.FindChild<ContentPresenter>(sender as DependencyObject, "cpMenuIcon");
                ((Image)menuIcon.Content).Source = new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/IBNR-OFF.png", System.UriKind.RelativeOrAbsolute));
                return;
            }

            if ((string)contentPresenter.Content == LocalizableStrings.NamedStrings.AlwaysEnableIbnr)
            {
                SkinClass.SetIbnrMode(GlobalDefinitions.IbnrValues.IBNR_ON, true);
                contentPresenter.Content = LocalizableStrings.NamedStrings.AlwaysDisableIbnr;
                var menuIcon = this.FindChild<ContentPresenter>(sender as DependencyObject, "cpMenuIcon");
                ((Image)menuIcon.Content).Source = new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/IBNR-ON.png", System.UriKind.RelativeOrAbsolute));
                return;
            }
        }

        /// <summary>
        /// Depth-first, pre-order search of the visual tree. It returns the first element of type T
        /// whose Name equals childName, checking depObj itself before its children, and returns
        /// null if depObj is null or nothing matches. Any element that matches T must be a
        /// FrameworkElement for the Name cast to succeed.
        /// </summary>
        public T FindChild<T>(DependencyObject depObj, string childName)  where T : DependencyObject
        {
            if (depObj == null)
            {
                return default(T);
            }

            if (depObj is T && ((FrameworkElement)depObj).Name == childName)
            {
                return depObj as T;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                // Searching each child's whole subtree before moving to the next sibling means
                // that, when two elements share a name, the one met first in that order wins.
                T childResult = FindChild<T>(child, childName);
                if (childResult != null)
                {
                    return childResult;
                }
            }

            return default(T);
        }
    }
}
