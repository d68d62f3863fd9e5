/*
 * Declares a bindable dropdown view that holds its string options and selected position, plus the
 * event args it raises when an item is picked.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace QualaVio.Views.Controls
{
    /// <summary>
    /// Carries the picked position, which is whatever int OnItemSelected receives; it is not
    /// checked against ItemsSource.
    /// </summary>
    public class ItemSelectedEventArgs : EventArgs
    {
        public int SelectedIndex { get; set; }
    }

    public class Dropdown : View
    {

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>
        /// Both bindable properties bind one way by default, so changes made on the view do not
        /// flow back to a bound source unless the binding asks for TwoWay.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(propertyName: "ItemsSource",
                               returnType: typeof(List<string>),
                               declaringType: typeof(List<string>),
                               defaultValue: null,
                               defaultBindingMode: BindingMode.OneWay);

        public List<string> ItemsSource
        {
            get { return (List<string>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// SelectedIndex starts at -1 until something sets it.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
        BindableProperty.Create(propertyName: "SelectedIndex",
                               returnType: typeof(int),
                               declaringType: typeof(int),
                               defaultValue: -1,
                               defaultBindingMode: BindingMode.OneWay);

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Raises ItemSelected with pos but leaves SelectedIndex unchanged, so a caller that wants
        /// the property to follow the choice must set it too; with no handler subscribed nothing
        /// happens.
        /// </summary>
        public void OnItemSelected(int pos)
        {
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs
            {
                SelectedIndex = pos
            });
        }
    }
}
