/*
 * Handles the housing arrangement toggle and the client search box on the new-prospect page.
 * Tapping the button selects it: its text is stored as the chosen arrangement, it is shown in dark
 * fill, and the five other arrangement buttons are reset to white. Tapping it again clears the
 * choice. Typing in the search entry narrows list_CI by first name into clientList1.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Linq;

using Plugin.Multilingual;
using Plugin.Settings;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using System.Net.Http;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.XForms.ComboBox;
using System;
using Newtonsoft.Json;


using Syncfusion.Pdf;
using Newtonsoft.Json.Linq;

namespace QualaVio.Views.Home
{
    public partial class Add_New_Prospects : ContentPage
    {
        #region Housing Arrangement & Search


        private void Handle_Clicked_Other(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            string selected_value = btn.Text;

            // The value is stored before the state check, so on deselection it is overwritten with
            // an empty string below.
            this.selected_housing_arrangments = selected_value;
            // The background colour doubles as the selected flag: white means unselected, so
            // changing that colour elsewhere breaks the toggle.
            if (btn.BackgroundColor == Color.White)
            {
                btn.BackgroundColor = Color.FromHex("#21194c");
                btn.TextColor = Color.White;

                //relatives
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromHex("#21194c");

                //hospital
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromHex("#21194c");

                //personal_care
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromHex("#21194c");

                //nursing_home
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromHex("#21194c");

                //alone
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromHex("#21194c");
            }
            else
            {
                btn.BackgroundColor = Color.White;
                btn.TextColor = Color.FromHex("#21194c");


                this.selected_housing_arrangments = "";

            }
        }


        private void Handle_SearchBox_TextChange(object sender, TextChangedEventArgs e)
        {
            var filter = (Entry)sender;

            // Whitespace-only text counts as empty and restores the full, unfiltered list.
            if (string.IsNullOrWhiteSpace(filter.Text))
            {
                clientList1.ItemsSource = list_CI;
            }
            else
            {
                // This is a case-insensitive substring match, so "an" matches "Anna". The query is
                // lazy and reads filter.Text whenever the list enumerates it.
                clientList1.ItemsSource = list_CI.Where(o => o.firstName.ToLower().Contains(filter.Text.ToLower()));
            }
        }
        #endregion
    }
}
