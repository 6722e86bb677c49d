/*
 * Turns a string key, given as the binding's converter parameter, into a skin value: a brush built
 * from a color string in SkinSettings, a button size as a double, or a packaged image. XAML
 * bindings use the IValueConverter method, and code can call the static Convert to get only a
 * Color. Settings are read on every call and nothing is cached.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace FollowerSkin.Converters
{
    public class SkinConverter : IValueConverter
    {
        /// <summary>
        /// Runs the binding path with a null value and culture; only the two brush keys give a
        /// color, so size, image or unknown keys return default(Color).
        /// </summary>
        public static Color Convert(string parameter)
        {
            SolidColorBrush brush = new SkinConverter().Convert(null, null, parameter, null) as SolidColorBrush;
            return brush != null ? brush.Color : default(Color);
        }

        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A parameter that is not a string throws InvalidCastException here; a null one
            // matches no key and ends at the final return null.
            string parm = (string)parameter;

            if(parm == "ButtonBackground")
            {
                // ColorConverter throws if the stored setting is not a color string it can parse.
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(SkinSettings.ColorButtonBackground));
            }
            else if (parm == "ButtonBorder")
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(SkinSettings.ColorButtonBorder));
            }
            else if (parm == "ButtonHeight")
            {
                // Boxed as double to match the double type that WPF size properties use.
                return (double)SkinSettings.IntButtonHeight;
            }
            else if (parm == "ButtonWidth")
            {
                return (double)SkinSettings.IntButtonWidth;
            }
            else if (parm == "SspMyVoiceImage")
            {
                // Relative pack path to an image compiled into the FollowerSkin assembly.
                return new System.Windows.Media.Imaging.BitmapImage(new Uri("/FollowerSkin;component/Resources/SspMyVoice.png",
                    UriKind.Relative));
            }
            else if (parm == "SspConferenceImage")
            {
                return new System.Windows.Media.Imaging.BitmapImage(new Uri("/FollowerSkin;component/Resources/SspConference.png",
                    UriKind.Relative));
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Conversion back to the source is not supported: every input gives null.
            return null;
        }
    }
}
