/*
 * Turns a bound RecentQuestionsViewModel into one bool: true only while it is busy and its list is
 * hidden.
 */
using City.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace City.Converters
{
   public class MultiToSingleBoolConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws for any other type; a null value passes and yields false.
            RecentQuestionsViewModel vm = (RecentQuestionsViewModel)value;
            if (vm == null)
                return false;

            if (vm.IsBusy && !vm.ShouldShowList)
                return true;
            else
                return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
