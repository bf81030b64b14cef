// Stand-in for the LUE framework's converter base: an IValueConverter over two overrides.
using System;
using System.Globalization;
using System.Windows.Data;

namespace LUE.Converters
{
    public abstract class ConverterBase : IValueConverter
    {
        protected abstract object ConvertOverride(object value, Type targetType);

        protected abstract object ConvertBackOverride(object value, Type targetType);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => ConvertOverride(value, targetType);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => ConvertBackOverride(value, targetType);
    }
}
