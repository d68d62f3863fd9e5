/*
 * Fetches a care client's saved head/neck and skin findings from a web service and turns them into
 * an editable form on the Skin page. The response is first copied into page fields: the checked
 * limitation lists, the "Other" texts, the no-problem flags and the wound details. Only after that
 * is the form built, and it is built from those fields, so the controls show whatever the fetch
 * left in them. Each control goes into the shared grid root at the row held by index, and index
 * moves forward by one after each placement. Saving, the wound body review and the past-history
 * views are reached through the handlers attached to the buttons and to the tappable labels.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Models;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Segment;
using Segment.Model;
using QualaVio.Models.Request_Model;
using QualaVio.Resx;
using QualaVio.Utils;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.HeadSkin
{
    public partial class Skin : ContentPage
    {

        /// <summary>
        /// Loads the client's saved head/neck and skin findings, then builds the whole form in the
        /// grid "root", one auto-height row per element, with "index" as the next free row. The
        /// spinner replaces the page content until the form is ready. On any exception the failure
        /// is tracked, the spinner stops and the user is told the form could not be loaded.
        /// </summary>
        private async Task GetExam_Head_Skin()

        {
            // Swapping the page content for the indicator hides any earlier form until the
            // ScrollView is assigned at the end of a successful run.
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            try
            {
                // The client is disposed when this block ends, before the form is built, so it
                // covers only the request and reading the response.
                using (HttpClient client = new HttpClient())
                {
                    var data = new JObject();
                    // The client is picked by clientIndex from the shared Date_Shifts array, so
                    // clientIndex must already point at a valid entry; an out-of-range index
                    // throws and lands in the catch block.
                    data.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    // Indexing Application.Current.Properties with a missing "nurseId" key throws
                    // KeyNotFoundException, so the form only loads after that key has been stored.
                    data.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                    var content = new StringContent(data.ToString(), System.Text.Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/HeadSkinWS/getCareClientHeadNeckInformation", content);
                    // Any non-2xx status throws HttpRequestException here, which skips the rest of
                    // the block and the whole form build.
                    response.EnsureSuccessStatusCode();
                    string responseBody = await response.Content.ReadAsStringAsync();
                    // Json.NET returns null for an empty body, so the ResponseCode read on the
                    // next line would then throw and go to the catch block.
                    JsonGetResponse jsonResponse = JsonConvert.DeserializeObject<JsonGetResponse>(responseBody);
                    string resMessage = jsonResponse.ResponseCode;
                    // Every response that deserializes is tracked, whatever its code, before the
                    // code is checked.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS HeadSkinWS/getCareClientHeadNeckInformation", new Properties {
                        { "User Email",Settings.Email},
                        { "Response Message ",jsonResponse.ResponseMessage},
                        { "Response Code ",jsonResponse.ResponseCode}
                    });
                    // Only code "102" copies data into the fields. With any other code the lists
                    // and texts keep their current values and the form is still built, which for a
                    // first visit means an empty form.
                    if (resMessage.Equals("102"))
                    {
                        // If the list holds several entries, the limitation lists add up across
                        // all of them, while each scalar field keeps the value from the last entry
                        // that had one.
                        foreach (Exam_Skin_Model modal in jsonResponse.list)
                        {
                            foreach (HeadLimitation head in modal.headNeckLimitationList)
                            {
                                // Any non-null isOther marks the entry as the free-text option.
                                // The "Other" checkbox is ticked and the entry's name becomes the
                                // "Other" text. With two such entries "Other" is added twice and
                                // the second name wins.
                                if (head.isOther != null)
                                {
                                    headLimitCheckedList.Add("Other");
                                    headOtherLimitText = head.limitationName;
                                }
                                else
                                {
                                    headLimitCheckedList.Add(head.limitationName);
                                }
                            }
                            // A blank value leaves noLimitationHead as it was. Only the exact,
                            // case-sensitive string "No" sets it to true; "no" or "Yes" both set
                            // it to false.
                            if (!string.IsNullOrWhiteSpace(modal.isCorrespondingLimitation))
                            {
                                if (modal.isCorrespondingLimitation.Equals("No"))
                                {
                                    noLimitationHead = true;
                                }
                                else
                                {
                                    noLimitationHead = false;
                                }
                            }
                            // Without a skin object, every skin field and the wound fields keep
                            // their earlier values.
                            if (modal.skin != null)
                            {
                                SkinData skin = modal.skin;
                                foreach (SkinLimitationList limit in skin.skinLimitationList)
                                {
                                    if (limit.isOther != null)
                                    {
                                        skinLimitCheckedList.Add("Other");
                                        skinOtherLimitsText = limit.limitationName;
                                    }
                                    else
                                    {
                                        skinLimitCheckedList.Add(limit.limitationName);
                                    }
                                }
                                // Same rule as the head flag: an exact "No" sets noLimitationSkin,
                                // any other non-blank value clears it, and a blank value leaves it
                                // unchanged.
                                if (!string.IsNullOrWhiteSpace(skin.isCorrespondingLimitation))
                                {
                                    if (skin.isCorrespondingLimitation.Equals("No"))
                                    {
                                        noLimitationSkin = true;
                                    }
                                    else
                                    {
                                        noLimitationSkin = false;
                                    }
                                }
                                // Each wound field below is only overwritten by a non-blank value,
                                // so a blank string from the service never replaces existing text.
                                if(!string.IsNullOrWhiteSpace(skin.doesHaveWound))
                                {
                                    anyWounds = skin.doesHaveWound;
                                }
                                if(!string.IsNullOrWhiteSpace(skin.locationOfWound))
                                {
                                    locationWoundText = skin.locationOfWound;
                                }
                                if(!string.IsNullOrWhiteSpace(skin.decubitisLevel))
                                {
                                    decubitisLevelText = skin.decubitisLevel;
                                }
                                if(!string.IsNullOrWhiteSpace(skin.woundTreatingBy))
                                {
                                    woundTreatedByText = skin.woundTreatingBy;
                                }
                                if(!string.IsNullOrWhiteSpace(skin.treatmentPlan))
                                {
                                    treatmentPlanText = skin.treatmentPlan;
                                }
                                if(!string.IsNullOrWhiteSpace(skin.notes))
                                {
                                    otherNotesText = skin.notes;
                                }
                            }
                        }
                    }

                }
                // Building starts here and also runs when the code was not "102". Example: if
                // index is n, the "Head/Neck" title takes row n, "Limitations" n+1, the
                // no-problems box n+2 and the head list n+3.
                Label l1 = addElements.addLabels("Head/Neck", "#000000", 10);
                l1.FontSize = l1.FontSize + 3;
                l1.HorizontalOptions = LayoutOptions.Center;
                l1.Margin = new Thickness(0, 20, 0, 0);
                l1.FontAttributes = FontAttributes.Bold;
                // A row definition is added before each placement, so the grid always has a row at
                // index when the child is added.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                l1 = addElements.addLabels("Limitations", "#000000", 10);
                l1.FontSize = l1.FontSize + 3;
                l1.FontAttributes = FontAttributes.Bold;
                list = new List<string>();
                list.Add("No Medical Head or Neck Problems");
                List<string> checkedList = new List<string>();
                // The single no-problems checkbox is ticked in advance when the service said "No"
                // for head limitations.
                if (noLimitationHead)
                {
                    checkedList.Add("No Medical Head or Neck Problems");
                }
                // The no-problems option is its own group with its own tag, separate from the list
                // of problems below it.
                noHeadLimits = checkbox.createCheckboxGroupLimitationTwo(list, checkedList, otherLimitation, checkBoxclicked, "noHeadProblems");
                list.Clear();

                list = new List<string>();
                list.Add("Alopecia");
                list.Add("Nodules");
                list.Add("History of TBI");
                list.Add("Injuries/Wounds");
                list.Add("Masses");
                list.Add("Headache - Chronic");
                list.Add("Headache - Sporadic");
                // "Other" must match the string added for isOther entries above, or that box would
                // not be ticked.
                list.Add("Other");
                checkedList.Clear();
                // checkedList now refers to the same list object as headLimitCheckedList, so it is
                // replaced with a new list before the skin section reuses it.
                checkedList = headLimitCheckedList;
                // headLimitCheckedList is passed in directly, so the group is ticked from the
                // names collected in the loop; a name not in this list ticks nothing.
                headLimitationLayout = checkbox.createCheckboxGroupLimitationTwo(list, checkedList, otherLimitation, checkBoxclicked, "headLimitations");
                // Four auto rows are added here while three children are placed. An auto row with
                // no child takes no height.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                root.Children.Add(noHeadLimits, 0, index);
                index += 1;
                root.Children.Add(headLimitationLayout, 0, index);
                index += 1;
                // The cast depends on the group's second child being the "Other" text Entry. Any
                // other control there throws InvalidCastException and the form fails to load.
                Entry OtherBox = (Entry)(headLimitationLayout.Children[1]);
                // The free-text box is shown only when saved "Other" text exists; otherwise it
                // starts hidden.
                if (!string.IsNullOrWhiteSpace(headOtherLimitText))
                {
                    OtherBox.Text = headOtherLimitText;
                    OtherBox.IsVisible = true;
                }
                else
                {
                    OtherBox.IsVisible = false;
                }
                
                // When "No Medical Head or Neck Problems" is set, the whole list of specific
                // problems is hidden, so the two answers never appear together on load.
                if (noLimitationHead)
                {
                    headLimitationLayout.IsVisible = false;
                }
                else
                {
                    headLimitationLayout.IsVisible = true;
                }

                // The skin section repeats the head pattern: title, "Limitations" label, a
                // no-problems box, then the problem list with its own "Other" entry.
                l1 = addElements.addLabels("Skin", "#000000", 10);
                l1.FontSize = l1.FontSize + 3;
                l1.HorizontalOptions = LayoutOptions.Center;
                l1.Margin = new Thickness(0, 20, 0, 0);
                l1.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                l1 = addElements.addLabels("Limitations", "#000000", 10);
                l1.FontSize = l1.FontSize + 3;
                l1.FontAttributes = FontAttributes.Bold;

                list = new List<string>();
                list.Add("No Medical Skin Problems");
                checkedList = new List<string>();
                if(noLimitationSkin)
                {
                    checkedList.Add("No Medical Skin Problems");
                }
                // The tag "noSkinProblems" keeps this box's clicks apart from the head box's
                // "noHeadProblems" in the shared checkBoxclicked handler.
                noSkinLimit = checkbox.createCheckboxGroupLimitationTwo(list, checkedList, otherLimitation, checkBoxclicked, "noSkinProblems");
                list.Clear();

                list = new List<string>();
                list.Add("Pigmentation Changes");
                list.Add("Dryness");
                list.Add("Rashes");
                list.Add("Current Cancer");
                list.Add("Bruising");
                list.Add("Previous Cancer");
                list.Add("Moles");
                list.Add("Itching");
                list.Add("Eruptions");
                list.Add("Jaundice");
                list.Add("Lesions/Growths");
                // As with the head list, "Other" must match the label used for isOther entries so
                // the saved choice is ticked.
                list.Add("Other");
                checkedList.Clear();
                // The same aliasing applies here: checkedList becomes skinLimitCheckedList, so it
                // is replaced with a new list before the wound question.
                checkedList = skinLimitCheckedList;
                skinLimitationLayout = checkbox.createCheckboxGroupLimitationTwo(list, checkedList, otherLimitation, checkBoxclicked, "limitations");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                root.Children.Add(noSkinLimit, 0, index);
                index += 1;
                root.Children.Add(skinLimitationLayout, 0, index);
                index += 1;
                // The same assumption as the head list applies: child 1 of the skin group must be
                // an Entry.
                OtherBox = (Entry)(skinLimitationLayout.Children[1]);
                if(!string.IsNullOrWhiteSpace(skinOtherLimitsText))
                {
                    OtherBox.Text = skinOtherLimitsText;
                    OtherBox.IsVisible = true;
                }
                else
                {
                    OtherBox.IsVisible = false;
                }
                // A "No" skin answer hides the whole specific skin list, mirroring the head
                // section.
                if(noLimitationSkin)
                {
                    skinLimitationLayout.IsVisible = false;
                }
                else
                {
                    skinLimitationLayout.IsVisible = true;
                }

                l1 = addElements.addLabels("Wounds", "#000000", 10);
                l1.FontSize = l1.FontSize + 3;
                l1.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                l1 = addElements.addLabels("Does Client have any wounds?", "#000000", 10);
                l1.FontAttributes = FontAttributes.Bold;
                // The list object is reused for the radio options rather than replaced.
                list.Clear();
                list.Add("Yes");
                list.Add("No");
                checkedList = new List<string>();
                // A blank anyWounds leaves both radio buttons unselected. A saved answer is
                // ticked, and only the exact "Yes" makes the wound details visible.
                if(!string.IsNullOrWhiteSpace(anyWounds))
                {
                    checkedList.Add(anyWounds);
                    if(anyWounds.Equals("Yes"))
                    {
                        // woundLayout is only ever made visible here, so with "No" or no answer
                        // its visibility stays at whatever it already was.
                        woundLayout.IsVisible = true;
                    }
                }
                // The handler receives the "isWound" tag, which lets it tell this group apart from
                // the decubitis group that shares tappedRadioBtn.
                anyWoundsLayout = radioBtnOption.createRadioGroup(list, checkedList, tappedRadioBtn, "isWound");
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(anyWoundsLayout, 0, index);
                index += 1;
                l1 = addElements.addLabels("Location of wounds", "#000000", 10);
                l1.FontAttributes = FontAttributes.Bold;
                // The saved text only sets the starting value; what the user types stays in the
                // Entry, which is held in a field so it can still be read later.
                woundLocation = new Entry { Placeholder = "Enter Here", Text = locationWoundText };
                woundLayout.Children.Add(l1);
                woundLayout.Children.Add(woundLocation);
                l1 = addElements.addLabels("Decubitis Level", "#000000", 10);
                l1.FontAttributes = FontAttributes.Bold;
                list.Clear();
                list.Add("Stage 1");
                list.Add("Stage 2");
                list.Add("Stage 3");
                list.Add("Stage 4");
                checkedList.Clear();
                // decubitisLevelText is added even when empty, so with no saved level the checked
                // list holds a blank that matches none of the four stages.
                checkedList.Add(decubitisLevelText);
                // The stage strings must equal the saved decubitisLevel value exactly for a stage
                // to be pre-selected.
                decubitisLevel = radioBtnOption.createRadioGroup(list, checkedList, tappedRadioBtn, "decubitisLevel");
                woundLayout.Children.Add(l1);
                woundLayout.Children.Add(decubitisLevel);
                l1 = addElements.addLabels("Who is treating wounds?", "#000000", 10);
                l1.FontAttributes = FontAttributes.Bold;
                woundTreat = new Entry { Placeholder = "Enter Here", Text=woundTreatedByText };
                woundLayout.Children.Add(l1);
                woundLayout.Children.Add(woundTreat);
                l1 = addElements.addLabels("Treatment Plan", "#000000", 10);
                l1.FontAttributes = FontAttributes.Bold;
                treatPlan = new Entry { Placeholder = "Enter Here", Text = treatmentPlanText };
                woundLayout.Children.Add(l1);
                woundLayout.Children.Add(treatPlan);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // The wound questions take one grid row as a single nested layout, so showing or
                // hiding woundLayout toggles all of them together.
                root.Children.Add(woundLayout, 0, index);
                index += 1;
                Button addWoundBody = new Button
                {
                    Text = "Wound Body Review",
                    FontAttributes = FontAttributes.Bold
                };
                addWoundBody.TextColor = Color.FromHex("#FF5A09");
                // Medium is the default size, and iOS is moved up to Large on the next lines, the
                // same as the SAVE button.
                addWoundBody.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                addWoundBody.BackgroundColor = Color.White;
                addWoundBody.BorderColor = Color.FromHex("#FF5A09");
                addWoundBody.BorderWidth = 1;
                addWoundBody.Margin = new Thickness(10, 10, 10, 10);
                addWoundBody.HorizontalOptions = LayoutOptions.Fill;
                if (Device.RuntimePlatform.Equals("iOS")) { addWoundBody.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)); }
                addWoundBody.Clicked += AddWoundBody_Clicked;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(addWoundBody, 0, index);
                index += 1;
                // This label acts as a link: its tap recognizer is attached below, after it has
                // been placed.
                l1 = addElements.addLabels("Past Wound Level Changes", "#000000", 10);
                l1.FontSize = l1.FontSize + 3;
                l1.TextDecorations = TextDecorations.Underline;
                l1.FontAttributes = FontAttributes.Italic;
                l1.Margin = new Thickness(0, 0, 0, 10);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                TapGestureRecognizer woundChangeClickregd = new TapGestureRecognizer();
                woundChangeClickregd.Tapped += TapGestureWoundChanges_Tapped;
                l1.GestureRecognizers.Add(woundChangeClickregd);
                // The frame is created before the Notes label but only placed after it, so it
                // still appears under the label.
                Frame outerFram = new Frame { CornerRadius = 0, BorderColor = Color.FromHex("#f0efed") };

                // AutoSize grows the editor with its text, and the auto row resizes with it.
                otherNotes = new Editor { Text = otherNotesText, AutoSize = EditorAutoSizeOption.TextChanges };
                l1 = addElements.addLabels("Notes", "#000000", 10);
                l1.FontSize = l1.FontSize + 3;
                l1.FontAttributes = FontAttributes.Bold;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                outerFram.Content = otherNotes;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(outerFram, 0, index);
                index += 1;
                // A tappable label opens the past notes through TapGestureNotes_Tapped.
                l1 = addElements.addLabels("View Past Notes", "#000000", 10);
                l1.FontSize = l1.FontSize + 3;
                l1.TextDecorations = TextDecorations.Underline;
                l1.FontAttributes = FontAttributes.Italic;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(l1, 0, index);
                index += 1;
                TapGestureRecognizer notesClickregd = new TapGestureRecognizer();
                notesClickregd.Tapped += TapGestureNotes_Tapped;
                l1.GestureRecognizers.Add(notesClickregd);
                Button addbtn = new Button
                {
                    Text = "SAVE",
                    FontAttributes = FontAttributes.Bold
                };
                addbtn.TextColor = Color.White;
                addbtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                addbtn.BackgroundColor = Color.FromHex("#FF5A09");
                addbtn.Margin = new Thickness(10, 10, 10, 10);
                addbtn.HorizontalOptions = LayoutOptions.Fill;
                if(Device.RuntimePlatform.Equals("iOS")) { addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)); }
                // Saving is handled by Addbtn_Clicked, which reads the values from the controls
                // stored in fields here.
                addbtn.Clicked += Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(addbtn, 0, index);
                index += 1;

                // Wrapping root in a ScrollView lets the tall form scroll, and this assignment
                // also removes the indicator from the page.
                Content = new ScrollView
                {
                    Content = root
                };
                // The indicator is stopped only after the new content is in place, so the spinner
                // never shows over a form that is half built.
                indicator.IsRunning = false;
                indicator.IsVisible = false;
            }
            catch (Exception e)
            {
                // A failure of the request, of deserialization, or of building the form all end up
                // here. It is tracked, the spinner stops and a message is shown, with no retry.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS HeadSkinWS/getCareClientHeadNeckInformation", new Properties {
                        { "User Email",Settings.Email},
                        { "Exception Message ",e.Message},
                        { "Exception ",e.StackTrace}
                    });
                // The page content is still the stopped, hidden indicator, so after a failure the
                // page stays blank behind the alert.
                indicator.IsRunning = false;
                indicator.IsVisible = false;
                await DisplayAlert("Error", "Unable to load the form. Please try again.", "OK");
            }
        }
    }
}
