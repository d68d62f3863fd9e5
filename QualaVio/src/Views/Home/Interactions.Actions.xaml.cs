/*
 * Event handlers for the interactions page: a search box filters the app-wide client list by first
 * name, one handler hides both overlays, and two handlers record a completed interaction for the
 * chosen contact. The calendar and call handlers share one flow. They ask whether the interaction
 * already happened, build an Intraction stamped with the current time and the signed-in author,
 * and fill the id field matching the group read from SelectedCaregiverorProspect. They then post
 * it to the intractionformtypes endpoint and, on an OK response, swap the main page for the client
 * or caregiver interactions list. They differ only in the subType text and in the call handler
 * also hiding the overlay first.
 */
using System;
using System.Linq;
using System.Text;
using QualaVio.Custom;
using QualaVio.Models;
using QualaVio.Models_restructure.CaregiversDir;
using Newtonsoft.Json;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ClientIntraction = QualaVio.Views.Home.Client_Interactions;
using CGIntractionList = QualaVio.Views.Home.Caregiver_Interactions;

namespace QualaVio.Views.Home
{
    public partial class Interactions : ContentPage
    {
        /// <summary>
        /// Ids of the selected contact, one per group; both save handlers copy only the one
        /// matching the selected group into the posted record and again into
        /// App.SelectedIntraction.
        /// </summary>
        string passingclientid = "";
        string passingprospectsid = "";
        string passingcaregiverid = "";

        // search for clients
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // FindAll returns a new list of every client whose FirstName contains the typed text,
            // using an ordinal, case-sensitive match, so "ann" finds "Joanne" but not "Anna". An
            // empty box matches every client, since any string contains the empty string.
            var keyword = searchBox.Text;
            clientList.IsVisible = true;
            clientList1.ItemsSource = App.clients.FindAll(x => x.FirstName.Contains(keyword));
        }
        private void remindLater1(object sender, EventArgs e)
        {
            // Dismisses both overlays at once without saving anything.
            overlay.IsVisible = false;
            overlay1.IsVisible = false;
        }
        // activity calendar
        async void ClickCalendar(object sender, EventArgs e)
        {
            // The loading cover goes up before the question, so it stays behind the alert while
            // the user decides.
            loading.IsVisible = true;
            var AppSettings = CrossMultilingual.Current;
            Boolean? check = await DisplayAlert("Did This Interaction Already Take Place?", "If you mark this true it will be added to the completed interactions."
                , AppSettings.GetString("YES", "YES"), AppSettings.GetString("NO", "NO"));
            loading.IsVisible = true;
            // DisplayAlert with two buttons returns true for the first (YES) button; NO hides the
            // loading cover again.
            if (check == true)
            {
                // Only the first entry of SelectedCaregiverorProspect picks the group. "client"
                // fills clientId, "prospect" fills prospectId, and any other value, including a
                // missing first entry (null), falls to the caregiver branch and fills caregiverId.
                // The result replaces whatever App.interaction held before.
                if (SelectedCaregiverorProspect.FirstOrDefault() == "client")
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        clientId = passingclientid,
                        type = "FormType",
                        subType = "Evnebex Time Activity"
                    };
                }
                else if (SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        prospectId = passingprospectsid,
                        type = "FormType",
                        subType = "Evnebex Time Activity"
                    };
                }
                else
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        caregiverId = passingcaregiverid,
                        type = "FormType",
                        subType = "Evnebex Time Activity"
                    };
                }

                // The record is serialized twice: the first call gives the JSON object text, such
                // as {"type":"FormType",...}, and the second wraps that text as a JSON string
                // literal with its quotes escaped. That quoted string is the body posted.
                var s = JsonConvert.SerializeObject(App.interaction);
                var datasave = JsonConvert.SerializeObject(s);
                var response = await DataService.Posts("intractionformtypes", datasave);

 
                // A fresh SelectedIntraction carries only the contact id and Type "Interactions"
                // for the page opened next; any earlier selection is dropped. As for the call,
                // only an OK status moves on; any other status shows the error alert and hides
                // the loading cover.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    App.SelectedIntraction = new Models_restructure.IntractionModel.Intraction();
                    if(SelectedCaregiverorProspect.FirstOrDefault() == "client")
                    {
                        App.SelectedIntraction.clientId = passingclientid;
                        App.SelectedIntraction.Type = "Interactions";
                        // Setting MainPage replaces the whole page, so the loading cover is not
                        // hidden on success; clients and prospects both land on the client
                        // interactions page.
                        Application.Current.MainPage = new ClientIntraction();
                    }
                    else if(SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
                    {
                        App.SelectedIntraction.prospectId = passingprospectsid;
                        App.SelectedIntraction.Type = "Interactions";
                        Application.Current.MainPage = new ClientIntraction();
                    }
                    else
                    {
                        App.SelectedIntraction.caregiverId = passingcaregiverid;
                        App.SelectedIntraction.Type = "Interactions";
                        // Every group other than client or prospect opens the caregiver
                        // interactions list, matching the caregiverId stored just above.
                        Application.Current.MainPage = new CGIntractionList();
                    }
                }
                else
                {
                    await DisplayAlert("Oops", "Something unexpected happened. Please try again later!", "OK");
                    loading.IsVisible = false;
                }

            }
            else
            {
                loading.IsVisible = false;
            }

        }
        // activity call
        async void ClickCall(object sender, EventArgs e)
        {
            // Unlike the calendar handler, this one also hides the first overlay before asking, so
            // only the alert and loading cover remain on screen.
            loading.IsVisible = true;
            overlay.IsVisible = false;
            var AppSettings = CrossMultilingual.Current;
            Boolean? check = await DisplayAlert("Did This Interaction Already Take Place?", "If you mark this true it will be added to the completed interactions."
                , AppSettings.GetString("YES", "YES"), AppSettings.GetString("NO", "NO"));
            loading.IsVisible = true;
            // Only a YES answer records the call; NO hides the loading cover again.
            if (check == true)
            {
                // Same group dispatch as the calendar handler: the first entry of
                // SelectedCaregiverorProspect chooses which passing id is stored, and anything but
                // "client" or "prospect" is treated as a caregiver. Only subType differs, set to
                // "Call" here.
                if (SelectedCaregiverorProspect.FirstOrDefault() == "client")
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        clientId = passingclientid,
                        type = "FormType",
                        subType = "Call"
                    };
                }
                else if (SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        prospectId = passingprospectsid,
                        type = "FormType",
                        subType = "Call"
                    };
                }
                else
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        caregiverId = passingcaregiverid,
                        type = "FormType",
                        subType = "Call",
                    };
                }

 
                // Same doubled serialization as the calendar save, so the endpoint receives the
                // record as a JSON string literal rather than as a JSON object.
                var s = JsonConvert.SerializeObject(App.interaction);
                var datasave = JsonConvert.SerializeObject(s);
                var response = await DataService.Posts("intractionformtypes", datasave);

                // As in the calendar save, only HTTP 200 counts as success; any other status keeps
                // the user on this page with the error alert and the loading cover removed.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // A new, mostly empty SelectedIntraction replaces any earlier one, so the next
                    // page sees only the contact id and the "Interactions" type.
                    App.SelectedIntraction = new Models_restructure.IntractionModel.Intraction();
                    if (SelectedCaregiverorProspect.FirstOrDefault() == "client")
                    {
                        App.SelectedIntraction.clientId = passingclientid;
                        App.SelectedIntraction.Type = "Interactions";
                        Application.Current.MainPage = new ClientIntraction();
                    }
                    else if (SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
                    {
                        App.SelectedIntraction.prospectId = passingprospectsid;
                        App.SelectedIntraction.Type = "Interactions";
                        Application.Current.MainPage = new ClientIntraction();
                    }
                    else
                    {
                        App.SelectedIntraction.caregiverId = passingcaregiverid;
                        App.SelectedIntraction.Type = "Interactions";
                        Application.Current.MainPage = new CGIntractionList();
                    }
                }
                else
                {
                    // The alert is awaited first, so the loading cover stays up until the user
                    // dismisses it.
                    await DisplayAlert("Oops", "Something unexpected happened. Please try again later!", "OK");
                    loading.IsVisible = false;
                }
            }
            else
            {
                loading.IsVisible = false;
            }

        }

        // continue save for new column

        async void saveNewColumn(object sender, EventArgs e)
        {

        }

    }
}
