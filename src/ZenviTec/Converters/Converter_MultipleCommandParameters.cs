using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace ZenviTec.Converters
{
    /// <summary>
    /// Used for UI Commands to allow passing multiple parameters to a single action
    /// </summary>
    public class Converter_MultipleCommandParameters : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// One instance is shared by every XAML use; it is created lazily and without locking,
        /// which the UI thread allows.
        /// </summary>
        private static Converter_MultipleCommandParameters _converter;

        /// <summary>
        /// Compiles multuple command parameters as a single object
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns a copy of the bound values as an object array, in binding order, for the
            // command parameter.
            return values.ToArray();
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are possible, since any write back throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Provides the shared converter instance
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_converter == null) _converter = new Converter_MultipleCommandParameters();
            return _converter;
        }
    }
}
