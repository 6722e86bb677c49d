/*
 * Code-behind for a button template whose Loaded handler finds the Border named ButtonBorder in
 * the button's visual tree and paints it with the Resizer.png resource. FindChild does that search
 * depth-first.
 */
namespace FollowerSkin.Templates
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Interaction logic for ExpandButton.xaml
    /// </summary>
    public partial class ExpandButton : Button
    {
        public ExpandButton()
        {
            this.InitializeComponent();
        }

        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            // The template must contain a Border named ButtonBorder, because a null result would
            // fail when the background is assigned below.
            Border buttonBorder = this.FindChild<Border>(sender as DependencyObject, "ButtonBorder");
            var imageResizer = new ImageBrush(new BitmapImage(new System.Uri("pack://application:,,,/FollowerSkin;component/Resources/Resizer.png", System.UriKind.Absolute)));
            // With Stretch.None the bitmap is drawn at its natural size instead of being scaled to
            // fill the border.
            imageResizer.Stretch = Stretch.None;
            // Nearest-neighbor sampling keeps the bitmap's pixel edges sharp if it is ever scaled.
            RenderOptions.SetBitmapScalingMode(imageResizer, BitmapScalingMode.NearestNeighbor);
            buttonBorder.Background = imageResizer;
        }

        /// <summary>
        /// Returns the first element of type T named childName in a depth-first search that starts
        /// at depObj itself, or null if there is none.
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
