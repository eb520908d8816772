using System;
using System.Globalization;
using Xamarin.Forms;

namespace GarteTia.Convertor
{
    /// <summary>
    /// Border colour of an input frame from its field's validity: light gray while valid,
    /// red once invalid.
    /// </summary>
    public class InValidFrameColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is false ? Color.Red : Color.LightGray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("A frame colour cannot be turned back into a validity.");
        }
    }
}
