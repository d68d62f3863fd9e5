using System;
using Xamarin.Forms;

namespace QualaVio.Views.Controls
{
    /// <summary>
    /// Adds no members. Here it behaves exactly as DatePicker, and its only effect is a distinct
    /// type.
    /// </summary>
    public class CustomPicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty =
        BindableProperty.Create(propertyName: "NullableDate",
                               returnType: typeof(DateTime?),
                               declaringType: typeof(CustomPicker),
                               defaultValue: null,
                               propertyChanged: (bindable, oldValue, newValue) =>
                               {
                                   var picker = (CustomPicker)bindable;
                                   if (newValue != null)
                                       picker.Date = ((DateTime?)newValue).Value;
                               });

        /// <summary>
        /// The picked date, or null while nothing is picked; a value set here is shown as the
        /// picker's Date, and picking a date sets it.
        /// </summary>
        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == DateProperty.PropertyName && NullableDate != Date)
                NullableDate = Date;
        }
    }
}
