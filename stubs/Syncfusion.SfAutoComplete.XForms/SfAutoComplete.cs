// Stands in for Syncfusion's SfAutoComplete (Syncfusion.SfAutoComplete.XForms), which is paid and not
// served here. Only what the QualaVio pages use is written: the suggestion source, the typed Text and
// the suggestion settings. Nothing is drawn; a host program types with Text, lists the suggestions
// for it with FilteredItems and takes one with Pick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    public enum SuggestionMode
    {
        StartsWith,
        StartsWithCaseSensitive,
        Contains,
        ContainsWithCaseSensitive,
        EndsWith,
        EndsWithCaseSensitive,
        Equals,
        EqualsWithCaseSensitive,
        Custom
    }

    public enum OccurrenceMode
    {
        None,
        FirstOccurrence,
        MultipleOccurrence
    }

    public class SfAutoComplete : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfAutoComplete), string.Empty);

        /// <summary>The suggestions offered; the pages give a list of strings.</summary>
        public IEnumerable AutoCompleteSource { get; set; }

        public SuggestionMode SuggestionMode { get; set; } = SuggestionMode.StartsWith;

        public OccurrenceMode TextHighlightMode { get; set; } = OccurrenceMode.None;

        public bool ShowSuggestionsOnFocus { get; set; }

        public string Watermark { get; set; }

        public string NoResultsFoundText { get; set; }

        /// <summary>The text typed or picked.</summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>The suggestions the drop-down shows for the current Text.</summary>
        public List<string> FilteredItems()
        {
            return FilteredItems(Text);
        }

        /// <summary>The suggestions the drop-down shows for the given text, by SuggestionMode.</summary>
        public List<string> FilteredItems(string text)
        {
            var items = AutoCompleteSource == null ? new List<string>() : AutoCompleteSource.Cast<object>().Select(o => o?.ToString()).Where(s => s != null).ToList();
            if (string.IsNullOrEmpty(text))
            {
                return ShowSuggestionsOnFocus ? items : new List<string>();
            }
            return items.Where(s => Matches(s, text)).ToList();
        }

        /// <summary>Picks a suggestion: the first one for the given text (or the text itself when none), put into Text.</summary>
        public string Pick(string text)
        {
            var found = FilteredItems(text);
            Text = found.Count > 0 ? found[0] : text;
            return Text;
        }

        private bool Matches(string item, string text)
        {
            switch (SuggestionMode)
            {
                case SuggestionMode.StartsWithCaseSensitive: return item.StartsWith(text, StringComparison.Ordinal);
                case SuggestionMode.Contains: return item.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
                case SuggestionMode.ContainsWithCaseSensitive: return item.IndexOf(text, StringComparison.Ordinal) >= 0;
                case SuggestionMode.EndsWith: return item.EndsWith(text, StringComparison.OrdinalIgnoreCase);
                case SuggestionMode.EndsWithCaseSensitive: return item.EndsWith(text, StringComparison.Ordinal);
                case SuggestionMode.Equals: return string.Equals(item, text, StringComparison.OrdinalIgnoreCase);
                case SuggestionMode.EqualsWithCaseSensitive: return string.Equals(item, text, StringComparison.Ordinal);
                default: return item.StartsWith(text, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
