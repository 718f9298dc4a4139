/*
 * Binding converter that yields true when the bound int is above zero and false for zero or below;
 * only one-way use works, since ConvertBack throws.
 */
using System;
using Xamarin.Forms;
namespace AlteDor
{
   public class MultiTriggerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs a boxed int: null throws NullReferenceException, and another
            // type such as long throws InvalidCastException.
            if ((int)value > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
          }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
