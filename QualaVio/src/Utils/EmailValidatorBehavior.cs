/*
 * Watches an Entry's text and recolours it on every change: red while it is empty or does not
 * match the email pattern, black once it matches. Attaching and detaching pair the event
 * subscription.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace QualaVio.Utils
{
    /// <summary>
    /// Colours an email Entry's text red while it is not a valid address, black once it is.
    /// </summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        const string emailRegex = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
            @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
            base.OnAttachedTo(bindable);
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or null text counts as invalid without running the regex. The 250 ms timeout
            // bounds matching and throws RegexMatchTimeoutException if it is exceeded.
            bool IsValid = !string.IsNullOrEmpty(e.NewTextValue)
                && Regex.IsMatch(e.NewTextValue, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            ((Entry)sender).TextColor = IsValid ? Color.Black : Color.Red;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            // Unsubscribing stops later text changes from recolouring the Entry.
            bindable.TextChanged -= HandleTextChanged;
            base.OnDetachingFrom(bindable);
        }
    }
}
