/*
 * Binding converter that shows a DateTime as relative text via Humanizer, such as "2 hours ago";
 * converting back is not supported.
 */
using System;
using System.Globalization;
using Humanizer;
using Xamarin.Forms;
namespace City.Converters  
{
    public class DateTimeHumanizer:IValueConverter  
    {  
                public object Convert(object value, 
                Type targetType, 
                object parameter,
                CultureInfo culture)
                {

            // The value is unboxed, so a null or non-DateTime binding value throws.
            return ((DateTime)value).Humanize();
                }

                public object ConvertBack(object value, 
                Type targetType, 
                object parameter, 
                CultureInfo culture)  
                {  
                        throw new NotImplementedException(); 
                }  
    }  
}
