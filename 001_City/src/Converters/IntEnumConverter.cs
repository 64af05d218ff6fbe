/*
 * Binding converter that maps an enum value to its integer and an integer back to an enum.
 */
using System;
using Xamarin.Forms;
using System.Globalization;

namespace City.Converters  
{  
   public class IntEnumConverter : IValueConverter  
   {  

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum)
                    return (int)value;
                return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)  
        {  
            // For example, 2 with GenderEnum as target gives Male; any other input returns the int
            // 0.
            if (value is int)
                return Enum.ToObject(targetType, value);
            return 0;  
        }  
   }  
}
