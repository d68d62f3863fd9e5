/*
 * Builds a care-plan task page for one client from a service response and sends the user's choices
 * back. The constructor stores the client position and plan type, then starts GetCarePlanTasks.
 * That method posts a request, draws one collapsible block per category with a row of day images
 * per question, and copies saved answers into addQuestionList. Header taps go to
 * TappedLayout_Tapped, and image taps go to ImgTappedLayout_Tapped, which edits addQuestionList in
 * place. ButtonSave_Clicked turns addQuestionList and the note editors into one request and hands
 * it to AddClientsCareTasks. Load, tap and save code all find controls by their position in the
 * layout tree, so the child order built during the load is a contract between these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.CarePlan.CarePlanHome
{

    public partial class CareTasks : ContentPage
    {
        /// <summary>
        /// Position of this client in the Date_Shifts arrays. The load request and the save request
        /// both read it, so it has to be set before GetCarePlanTasks runs.
        /// </summary>
        int index;
        /// <summary>
        /// Sent unchanged as carePlanType in both the load request and the save request.
        /// </summary>
        string typeOfCarePlan = "";
        /// <summary>
        /// One recognizer shared by every category header row. Its handler is attached once, in the
        /// constructor.
        /// </summary>
        TapGestureRecognizer tappedLayout = new TapGestureRecognizer();
        /// <summary>
        /// One recognizer shared by every all, day and PRN image of every question on the page.
        /// </summary>
        TapGestureRecognizer imgTappedLayout = new TapGestureRecognizer();
        /// <summary>
        /// Ids of questions whose entry was created by a tap. Clearing all on such a question
        /// removes its id again.
        /// </summary>
        List<string> questionIds = new List<string>();
        /// <summary>
        /// Every answer entry the save request will send: one per saved answer from the load, plus
        /// one per question first answered by a tap. Entries are matched to questions only through
        /// questionId, which equals the ClassId of the question's grid.
        /// </summary>
        List<Req_QuestionList> addQuestionList = new List<Req_QuestionList>();
        /// <summary>
        /// Takes the client's position in the Date_Shifts arrays and the plan type, and starts
        /// loading at once.
        /// </summary>
        public CareTasks(int index, string type)
        {
            // InitializeComponent comes first because the load uses the root and overlay elements
            // that it creates.
            InitializeComponent();
            // The handlers are attached before the load starts, so every header row and image
            // built later already reacts to taps.
            tappedLayout.Tapped += TappedLayout_Tapped;
            imgTappedLayout.Tapped += ImgTappedLayout_Tapped;
            // Both fields are set before GetCarePlanTasks is called, because the request it builds
            // reads them.
            this.index = index;
            this.typeOfCarePlan = type;
            // The returned task is not awaited. The method runs synchronously up to its first
            // await, so the overlay is already showing when the constructor returns, and the page
            // is built later, when the HTTP reply arrives.
            GetCarePlanTasks();
        }

        /// <summary>
        /// Handles a tap on any of the nine images in a question row. The tapped image's file name
        /// decides the new state. The handler then updates images of the same grid and writes the
        /// matching day, answer and prn values into the question's entry.
        /// </summary>
        private void ImgTappedLayout_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The sender is the image that carries the shared recognizer.
                Image ic = (Image)sender;
                // The image's parent is the question grid. Its ClassId is the normalized question
                // id set during the load, and its children are the all image at 0, Monday to
                // Sunday at 1 to 7 and, outside ADL categories, PRN at 8.
                Grid g = (Grid)ic.Parent;

                // A fresh entry that is kept only if the question has no entry yet. The local
                // index declared next hides the field of the same name for the rest of this
                // handler.
                Req_QuestionList list = new Req_QuestionList();

                // The position is looked up in addQuestionList, which also holds the saved answers
                // loaded at start. questionIds only grows from taps in this handler.
                int index = addQuestionList.FindIndex(x => x.questionId == g.ClassId);
                // When the id is not found, the ClassId is appended to questionIds and the edits go
                // to the new entry in list. Otherwise list is the existing row of addQuestionList.
                if(index < 0)
                {
                    // questionId is set right away, because later taps find this new entry only
                    // through that id.
                    questionIds.Add(g.ClassId);
                    list.questionId = g.ClassId;
                }
                else
                {
                    // FindIndex returns the first match only. Example: if a question's two saved
                    // answers sit at positions 3 and 4, taps edit the entry at 3, and the entry at
                    // 4 is sent as loaded.
                    list = addQuestionList[index];
                }

                // The tapped button is identified only by its current image file name, so the
                // image name is the selection state. Renaming an asset or changing a Source string
                // elsewhere changes which branch runs.
                if (ic.Source.ToString().Contains("all_unselected.png"))
                {
                    ((Image)g.Children[1]).Source = "monday_selected.png";
                    ((Image)g.Children[2]).Source = "tuesday_selected.png";
                    ((Image)g.Children[3]).Source = "wednesday_selected.png";
                    ((Image)g.Children[4]).Source = "thursday_selected.png";
                    ((Image)g.Children[5]).Source = "friday_selected.png";
                    ((Image)g.Children[6]).Source = "saturday_selected.png";
                    ((Image)g.Children[7]).Source = "sunday_selected.png";
                    // StyleId is set only on grids that were given a PRN image at Children[8]. ADL
                    // grids have no ninth child, so they skip this.
                    if(!string.IsNullOrWhiteSpace(g.StyleId))
                    {
                        ((Image)g.Children[8]).Source = "prn_unselected.png";
                    }                    
                    // Choosing all sets answer and all seven days to "yes" and clears prn, because
                    // all days and as-needed are kept mutually exclusive.
                    ic.Source = "all_selected.png";

                    // For a question with no entry, index is -1, so the values go into list, which
                    // is appended at the end of the handler. A found entry at a position above
                    // zero is written through addQuestionList[index], and every other case writes
                    // through list.
                    if (index > 0)
                    {
                        // answer is set to "yes" together with the days, so a question chosen
                        // through all counts as answered.
                        addQuestionList[index].answer = "yes";
                        addQuestionList[index].sunday = "yes";
                        addQuestionList[index].monday = "yes";
                        addQuestionList[index].tuesday = "yes";
                        addQuestionList[index].wednesday = "yes";
                        addQuestionList[index].thursday = "yes";
                        addQuestionList[index].friday = "yes";
                        addQuestionList[index].saturday = "yes";
                        // prn is cleared to null, the same value that unticking PRN stores.
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.answer = "yes";
                        list.sunday = "yes";
                        list.monday = "yes";
                        list.tuesday = "yes";
                        list.wednesday = "yes";
                        list.thursday = "yes";
                        list.friday = "yes";
                        list.saturday = "yes";
                        list.prn = null;
                    }
                }
                else if (ic.Source.ToString().Contains("all_selected.png"))
                {
                    ((Image)g.Children[1]).Source = "monday_unselected.png";
                    ((Image)g.Children[2]).Source = "tuesday_unselected.png";
                    ((Image)g.Children[3]).Source = "wednesday_unselected.png";
                    ((Image)g.Children[4]).Source = "thursday_unselected.png";
                    ((Image)g.Children[5]).Source = "friday_unselected.png";
                    ((Image)g.Children[6]).Source = "saturday_unselected.png";
                    ((Image)g.Children[7]).Source = "sunday_unselected.png";
                    // The all image goes back to unselected after the seven day images are reset
                    // to match it.
                    ic.Source = "all_unselected.png";
                    // Clearing all removes the whole entry rather than setting the days to "no".
                    // The entry is then absent from the save request.
                    if (index >= 0)
                    {
                        // RemoveAll drops every entry with this id, so several saved answers for
                        // one question disappear together. Example: two saved entries for question
                        // 12 leave none, and question 12 is then absent from the save request.
                        questionIds.Remove(g.ClassId);
                        addQuestionList.RemoveAll(x => x.questionId == g.ClassId);
                    }
                    else
                    {
                        // With no entry found, only questionIds changes here.
                        questionIds.Remove(g.ClassId);
                    }
                }
                else if (ic.Source.ToString().Contains("sunday_unselected.png"))
                {
                    // Picking any single day clears PRN, both on screen (when the grid has a PRN
                    // image) and in the entry, for the same mutual exclusion.
                    ic.Source = "sunday_selected.png";
                    if (!string.IsNullOrWhiteSpace(g.StyleId))
                    {
                        ((Image)g.Children[8]).Source = "prn_unselected.png";
                    }
                    // Example: a first tap on Sunday for a new question leaves list with
                    // questionId, sunday "yes" and prn null. The other days stay unset, and answer
                    // stays unset until the save fills it in.
                    if (index > 0)
                    {
                        addQuestionList[index].sunday = "yes";
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.sunday = "yes";
                        list.prn = null;
                    }

                }
                else if (ic.Source.ToString().Contains("sunday_selected.png"))
                {
                    // Unticking a day stores "no" instead of removing the field. The all image is
                    // left as it is.
                    ic.Source = "sunday_unselected.png";
                    // The entry stays in addQuestionList even when all its days read "no", so the
                    // save still sends it.
                    if (index > 0)
                    {
                        addQuestionList[index].sunday = "no";
                    }
                    else
                    {
                        list.sunday = "no";
                    }

                }
                else if (ic.Source.ToString().Contains("monday_unselected.png"))
                {
                    // Monday to Saturday follow the Sunday pattern. Selecting a day resets the PRN
                    // image when the grid has one and clears prn. Unselecting a day stores "no".
                    if (!string.IsNullOrWhiteSpace(g.StyleId))
                    {
                        ((Image)g.Children[8]).Source = "prn_unselected.png";
                    }
                    // The image is switched to selected, so the next tap on it takes the matching
                    // selected branch below.
                    ic.Source = "monday_selected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].monday = "yes";
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.monday = "yes";
                        list.prn = null;
                    }
                }
                else if (ic.Source.ToString().Contains("monday_selected.png"))
                {
                    // Only this day's field changes. The other days and prn keep their values.
                    ic.Source = "monday_unselected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].monday = "no";
                    }
                    else
                    {
                        list.monday = "no";
                    }
                }
                else if (ic.Source.ToString().Contains("tuesday_unselected.png"))
                {
                    if (!string.IsNullOrWhiteSpace(g.StyleId))
                    {
                        ((Image)g.Children[8]).Source = "prn_unselected.png";
                    }
                    // Same handling as Monday, for Tuesday at grid child 2.
                    ic.Source = "tuesday_selected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].tuesday = "yes";
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.tuesday = "yes";
                        list.prn = null;
                    }

                }
                else if (ic.Source.ToString().Contains("tuesday_selected.png"))
                {
                    // Tuesday's "no" is written into the same entry, which stays in the save
                    // request.
                    ic.Source = "tuesday_unselected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].tuesday = "no";
                    }
                    else
                    {
                        list.tuesday = "no";
                    }
                }
                else if (ic.Source.ToString().Contains("wednesday_unselected.png"))
                {
                    if (!string.IsNullOrWhiteSpace(g.StyleId))
                    {
                        ((Image)g.Children[8]).Source = "prn_unselected.png";
                    }
                    // Same handling as Monday, for Wednesday at grid child 3.
                    ic.Source = "wednesday_selected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].wednesday = "yes";
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.wednesday = "yes";
                        list.prn = null;
                    }

                }
                else if (ic.Source.ToString().Contains("wednesday_selected.png"))
                {
                    // Wednesday's "no" is stored, and the entry is kept.
                    ic.Source = "wednesday_unselected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].wednesday = "no";
                    }
                    else
                    {
                        list.wednesday = "no";
                    }
                }
                else if (ic.Source.ToString().Contains("thursday_unselected.png"))
                {
                    if (!string.IsNullOrWhiteSpace(g.StyleId))
                    {
                        ((Image)g.Children[8]).Source = "prn_unselected.png";
                    }
                    // Same handling as Monday, for Thursday at grid child 4.
                    ic.Source = "thursday_selected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].thursday = "yes";
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.thursday = "yes";
                        list.prn = null;
                    }

                }
                else if (ic.Source.ToString().Contains("thursday_selected.png"))
                {
                    // Thursday's "no" is stored, and the entry is kept.
                    ic.Source = "thursday_unselected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].thursday = "no";
                    }
                    else
                    {
                        list.thursday = "no";
                    }
                }
                else if (ic.Source.ToString().Contains("friday_unselected.png"))
                {
                    if (!string.IsNullOrWhiteSpace(g.StyleId))
                    {
                        ((Image)g.Children[8]).Source = "prn_unselected.png";
                    }
                    // Same handling as Monday, for Friday at grid child 5.
                    ic.Source = "friday_selected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].friday = "yes";
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.friday = "yes";
                        list.prn = null;
                    }

                }
                else if (ic.Source.ToString().Contains("friday_selected.png"))
                {
                    // Friday's "no" is stored, and the entry is kept.
                    ic.Source = "friday_unselected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].friday = "no";
                    }
                    else
                    {
                        list.friday = "no";
                    }
                }
                else if (ic.Source.ToString().Contains("saturday_unselected.png"))
                {
                    if (!string.IsNullOrWhiteSpace(g.StyleId))
                    {
                        ((Image)g.Children[8]).Source = "prn_unselected.png";
                    }
                    // Same handling as Monday, for Saturday at grid child 6.
                    ic.Source = "saturday_selected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].saturday = "yes";
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.saturday = "yes";
                        list.prn = null;
                    }

                }
                else if (ic.Source.ToString().Contains("saturday_selected.png"))
                {
                    // Saturday's "no" is stored, and the entry is kept.
                    ic.Source = "saturday_unselected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].saturday = "no";
                    }
                    else
                    {
                        list.saturday = "no";
                    }
                }else if (ic.Source.ToString().Contains("prn_unselected.png"))
                {
                    // PRN replaces every weekday choice: all eight day/all images are reset and
                    // each day is stored as "no", with answer "yes".
                    ic.Source = "prn_selected.png";
                    ((Image)g.Children[1]).Source = "monday_unselected.png";
                    ((Image)g.Children[2]).Source = "tuesday_unselected.png";
                    ((Image)g.Children[3]).Source = "wednesday_unselected.png";
                    ((Image)g.Children[4]).Source = "thursday_unselected.png";
                    ((Image)g.Children[5]).Source = "friday_unselected.png";
                    ((Image)g.Children[6]).Source = "saturday_unselected.png";
                    ((Image)g.Children[7]).Source = "sunday_unselected.png";
                    ((Image)g.Children[0]).Source = "all_unselected.png";

                    // Example: an entry with all seven days "yes" becomes prn "yes", answer "yes"
                    // and seven "no" values, and its grid shows only PRN selected.
                    if (index > 0)
                    {
                        addQuestionList[index].prn = "yes";
                        addQuestionList[index].answer = "yes";
                        addQuestionList[index].sunday = "no";
                        addQuestionList[index].monday = "no";
                        addQuestionList[index].tuesday = "no";
                        addQuestionList[index].wednesday = "no";
                        addQuestionList[index].thursday = "no";
                        addQuestionList[index].friday = "no";
                        addQuestionList[index].saturday = "no";
                    }
                    else
                    {
                        list.prn = "yes";
                        list.answer = "yes";
                        list.sunday = "no";
                        list.monday = "no";
                        list.tuesday = "no";
                        list.wednesday = "no";
                        list.thursday = "no";
                        list.friday = "no";
                        list.saturday = "no";
                        list.saturday = "no";
                    }
                }
                else if (ic.Source.ToString().Contains("prn_selected.png"))
                {
                    // Unticking PRN clears only prn. The days keep the "no" values written when
                    // PRN was chosen, answer stays "yes", and the entry is still sent on save.
                    ic.Source = "prn_unselected.png";
                    if (index > 0)
                    {
                        addQuestionList[index].prn = null;
                    }
                    else
                    {
                        list.prn = null;
                    }
                }

                // Only an id that had no entry in addQuestionList before this tap adds the new
                // entry.
                if (index < 0)
                {
                    // The new entry is appended after every edit above, so it already carries the
                    // tapped values.
                    addQuestionList.Add(list);
                }
            }
            catch(IndexOutOfRangeException)
            {

            }
        }

        /// <summary>
        /// Header-row tap handler. It toggles the category's question block, which is always the
        /// second child of the category container: the header row is added first and childLayout
        /// second.
        /// </summary>
        private void TappedLayout_Tapped(object sender, EventArgs e)
        {
            // The recognizer sits on the header StackLayout, so the sender is that row.
            StackLayout sl = (StackLayout)sender;
            // The row's parent is the category container, whose Children[1] is the question block.
            StackLayout qLayout = (StackLayout)((StackLayout)sl.Parent).Children[1];
            // Children[0] is the plus or minus image. The count badge, when present, is added
            // after the label, so it never takes this slot.
            Image img = (Image)sl.Children[0];
            if(qLayout.IsVisible)
            {
                // Collapsing shows plus. Both the image and the block start in this state at load.
                qLayout.IsVisible = false;
                img.Source = "careplan_plus.png";
            }else
            {
                // Expanding shows minus, so the image always reflects whether the block is open.
                img.Source = "careplan_minus.png";
                qLayout.IsVisible = true;
            }
        }

        /// <summary>
        /// Builds the whole page from the service response. It is started from the constructor
        /// without being awaited. The overlay covers the page until it finishes, and any exception
        /// is swallowed, so a failure leaves an empty page.
        /// </summary>
        async Task GetCarePlanTasks()
        {
            // Shown while the page is being built. It is hidden again at the end of the method
            // after a success and after a caught exception alike.
            overlay.IsVisible = true;
            try
            {
                // A new HttpClient is created and disposed for this single request.
                using (HttpClient client = new HttpClient())
                {
                    // The load endpoint. The save endpoint sits under the same service path.
                    string actionurl = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ServicesList/getServiceCarePlan";

                    // The request body is built as a JSON object with five fields.
                    JObject userDetails1 = new JObject();
                    // The field index selects this client from the parallel Date_Shifts arrays.
                    // The save request reads the same positions.
                    userDetails1.Add("clientId", QualaVio.Views.Home.Date_Shifts.strAgencyuuid[index]);
                    // Read from a second parallel array at the same position, so both arrays must
                    // hold this client at index.
                    userDetails1.Add("patientId", QualaVio.Views.Home.Date_Shifts.careClientuuid[index]);
                    // The session token travels in the body, not in a header.
                    userDetails1.Add("jwtToken", Settings.SessionId);

                    // The plan type passed to the constructor.
                    userDetails1.Add("carePlanType", typeOfCarePlan);
                    // The category id is fixed to "1" here and again in the save request.
                    userDetails1.Add("catId", "1");

                    // JObject.ToString produces the JSON text sent as the body.
                    string data = userDetails1.ToString();
                    // Sent as UTF-8 with a JSON content type.
                    var content = new StringContent(data, Encoding.UTF8, "application/json");

                    // The first await. The constructor has returned by this point, and the rest of
                    // the method runs when the reply arrives.
                    HttpResponseMessage response = await client.PostAsync(actionurl, content);
                    // A non-success status throws, and the outer catch swallows it, so the page
                    // stays empty and the overlay is removed.
                    response.EnsureSuccessStatusCode();

                    string reponsestring = await response.Content.ReadAsStringAsync();
                    // The load and the save both read their replies as Res_CarePlanResponse.
                    var result = JsonConvert.DeserializeObject<Res_CarePlanResponse>(reponsestring);
                    //Json Deserialise  
                    if (!string.IsNullOrWhiteSpace(result.responseCode))
                    {
                        // A blank responseCode skips both rendering and the alerts, leaving the
                        // page empty with no message.
                        try
                        {
                            // "102" means the plan exists and is rendered. "104" and any other
                            // code only show an alert, so no Save button is added.
                            if (result.responseCode.Equals("102"))
                            {
                                // Each item is one subcategory with its questions, its id and its
                                // note text. Containers are added to root in response order.
                                foreach (var item in result.servicesListBOList)
                                {
                                    // One container per category. Its children are the header row
                                    // at 0 and childLayout at 1. The click handler and the save
                                    // code index into this layout, so the child order must not
                                    // change.
                                    StackLayout parent = new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.Fill,
                                        BackgroundColor = Color.FromHex("#f0efed"),
                                        Spacing = 0.5
                                    };

                                    // The header row holds the plus or minus image, the
                                    // subcategory label and, when saved answers exist, the count
                                    // badge, in that order.
                                    StackLayout layout = new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        HorizontalOptions = LayoutOptions.Fill,
                                        BackgroundColor = Color.White
                                    };
                                    // Every header row shares one recognizer. The handler finds
                                    // its block through sender.Parent.
                                    layout.GestureRecognizers.Add(tappedLayout);
                                    // Starts as plus to match childLayout starting hidden.
                                    // TappedLayout_Tapped switches it.
                                    Image imgPlus = new Image
                                    {
                                        Source = "careplan_plus.png",
                                        HeightRequest = 15,
                                        WidthRequest = 15,
                                        Margin = new Thickness(10, 10, 0, 10)
                                    };
                                    // Shows the subcategory name. The same name is used for the
                                    // notes heading and becomes the grid StyleId.
                                    Label catHeader = new Label
                                    {
                                        TextColor = Color.FromHex("#393939"),
                                        Text = item.SubCategory,
                                        FontSize = 17,
                                        Margin = new Thickness(10, 10, 0, 10)
                                    };
                                    // The image is added first, so it is Children[0] of the row,
                                    // where the header handler reads it.
                                    layout.Children.Add(imgPlus);
                                    layout.Children.Add(catHeader);
                                    parent.Children.Add(layout);
                                    // Hidden until the header is tapped. It holds one block per
                                    // question and then the notes block last.
                                    StackLayout childLayout = new StackLayout
                                    {
                                        BackgroundColor = Color.FromHex("#f0efed"),
                                        IsVisible = false,
                                        Margin = new Thickness(5, 0, 0, 0),
                                        Spacing = 0,
                                        Padding = new Thickness(0.5, 0, 0.5, 0.5)
                                    };
                                    // Added as the second child, after the header row, which
                                    // TappedLayout_Tapped depends on.
                                    parent.Children.Add(childLayout);
                                    // This local index hides the field of the same name. It counts
                                    // saved answers across all questions of the category and feeds
                                    // the badge below. Example: two questions with one saved
                                    // answer each show "2".
                                    int index = 0;
                                    // Questions keep the order they have in the response.
                                    foreach (var q in item.QuestionList)
                                    {
                                        // Normalizes the id to an integer string, so "12.0" and
                                        // "12" both become "12". The same string becomes
                                        // grid.ClassId and the entries' questionId, which lets
                                        // taps and saved rows refer to the same question. A
                                        // non-numeric id throws here, and the outer catch then
                                        // ends the whole load.
                                        q.QuestionId = Convert.ToInt64(Math.Floor(Convert.ToDouble(q.QuestionId))).ToString();

                                        // One block per question: the label at child 0 and the day
                                        // grid at child 1.
                                        StackLayout qLayout = new StackLayout
                                        {
                                            Spacing = 0.5,
                                            BackgroundColor = Color.FromHex("#f0efed")
                                        };
                                        // Font 15 by default. Tablets raise it to 16 below.
                                        Label question = new Label
                                        {
                                            FontSize = 15,
                                            Text = q.Question,
                                            TextColor = Color.FromHex("#393939")
                                        };
                                        qLayout.Children.Add(question);
                                        // ClassId links the grid to addQuestionList entries
                                        // through questionId.
                                        Grid grid = new Grid
                                        {
                                            Margin = new Thickness(5, 0, 5, 2),
                                            ClassId = q.QuestionId
                                        };
                                       

                                        // Both branches use a 40-unit row. Only the question font
                                        // differs on tablets.
                                        if (Device.Idiom.Equals(TargetIdiom.Tablet))
                                        {
                                            // A single fixed 40-unit row holds all nine images
                                            // side by side.
                                            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                                            question.FontSize = 16;
                                        }else
                                        {
                                            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                                        }
                                        
                                        qLayout.Children.Add(grid);

                                        // img is the all toggle, img1 to img7 are Sunday to
                                        // Saturday, and img8 is PRN. All start unselected, and
                                        // saved answers below may switch them to selected.
                                        Image img = new Image();
                                        img.Source = "all_unselected.png";
                                        
                                        Image img1 = new Image();
                                        img1.Source = "sunday_unselected.png";

                                        Image img2 = new Image();
                                        img2.Source = "monday_unselected.png";

                                        Image img3 = new Image();
                                        img3.Source = "tuesday_unselected.png";

                                        Image img4 = new Image();
                                        img4.Source = "wednesday_unselected.png";

                                        Image img5 = new Image();
                                        img5.Source = "thursday_unselected.png";

                                        Image img6 = new Image();
                                        img6.Source = "friday_unselected.png";

                                        Image img7 = new Image();
                                        img7.Source = "saturday_unselected.png";
                                        
                                        Image img8 = new Image();
                                        // Created for every question but placed in the grid only
                                        // outside ADL categories.
                                        img8.Source = "prn_unselected.png";


                                        // Each saved answer becomes an entry in addQuestionList,
                                        // so unchanged answers are sent again on save. Images are
                                        // only ever switched to selected here, never back. With
                                        // several answers for one question, the union of their
                                        // days is shown.
                                        if (q.UserAnwser != null)
                                        {
                                            // A null UserAnwser leaves every image unselected and
                                            // adds no entry for the question.
                                            foreach (var ans in q.UserAnwser)
                                            {
                                                index++;
                                                // answer is forced to "yes" whatever the saved row
                                                // holds. The day and prn values are copied exactly
                                                // as received.
                                                Req_QuestionList _list = new Req_QuestionList();
                                                _list.answer = "yes";
                                                _list.sunday = ans.Sunday;
                                                _list.monday = ans.Monday;
                                                _list.tuesday = ans.Tuesday;
                                                _list.wednesday = ans.Wednesday;
                                                _list.thursday = ans.Thursday;
                                                _list.friday = ans.Friday;
                                                _list.saturday = ans.Saturday;
                                                _list.questionId = q.QuestionId;
                                                _list.prn = ans.PRN;
                                                // The entry is added before the images are checked,
                                                // so every saved row becomes an entry even when none
                                                // of its days is "yes".
                                                addQuestionList.Add(_list);

                                                // b stays true only if all seven days are exactly
                                                // "yes". A blank or other value for any day keeps
                                                // the all image unselected.
                                                bool b = true;
                                                // Exact "yes" is required. Other casing leaves the
                                                // image unselected.
                                                if (!string.IsNullOrWhiteSpace(ans.PRN) && ans.PRN.Equals("yes"))
                                                {
                                                    // Once set to selected, the PRN image stays selected
                                                    // even if a later saved row for the same question
                                                    // has no PRN.
                                                    img8.Source = "prn_selected.png";
                                                }

                                                // Each day is checked the same way. Exactly "yes"
                                                // selects its image, while blank, "no" or any other
                                                // value leaves it as it is and clears b.
                                                if (!string.IsNullOrWhiteSpace(ans.Sunday))
                                                {
                                                    if (ans.Sunday.Equals("yes"))
                                                    {
                                                        img1.Source = "sunday_selected.png";
                                                    }
                                                    else
                                                    {
                                                        b = false;
                                                    }
                                                }
                                                else
                                                {
                                                    b = false;
                                                }
                                                if (!string.IsNullOrWhiteSpace(ans.Monday))
                                                {
                                                    if (ans.Monday.Equals("yes"))
                                                    {
                                                        img2.Source = "monday_selected.png";
                                                    }
                                                    else
                                                    {
                                                        b = false;
                                                    }
                                                }
                                                else
                                                {
                                                    b = false;
                                                }
                                                if (!string.IsNullOrWhiteSpace(ans.Tuesday))
                                                {
                                                    if (ans.Tuesday.Equals("yes"))
                                                    {
                                                        img3.Source = "tuesday_selected.png";
                                                    }
                                                    else
                                                    {
                                                        b = false;
                                                    }
                                                }
                                                else
                                                {
                                                    b = false;
                                                }
                                                if (!string.IsNullOrWhiteSpace(ans.Wednesday))
                                                {
                                                    if (ans.Wednesday.Equals("yes"))
                                                    {
                                                        img4.Source = "wednesday_selected.png";
                                                    }
                                                    else
                                                    {
                                                        b = false;
                                                    }
                                                }
                                                else
                                                {
                                                    b = false;
                                                }
                                                if (!string.IsNullOrWhiteSpace(ans.Thursday))
                                                {
                                                    if (ans.Thursday.Equals("yes"))
                                                    {
                                                        img5.Source = "thursday_selected.png";
                                                    }
                                                    else
                                                    {
                                                        b = false;
                                                    }
                                                }
                                                else
                                                {
                                                    b = false;
                                                }
                                                if (!string.IsNullOrWhiteSpace(ans.Friday))
                                                {
                                                    if (ans.Friday.Equals("yes"))
                                                    {
                                                        img6.Source = "friday_selected.png";
                                                    }
                                                    else
                                                    {
                                                        b = false;
                                                    }
                                                }
                                                else
                                                {
                                                    b = false;
                                                }
                                                if (!string.IsNullOrWhiteSpace(ans.Saturday))
                                                {
                                                    if (ans.Saturday.Equals("yes"))
                                                    {
                                                        img7.Source = "saturday_selected.png";
                                                    }
                                                    else
                                                    {
                                                        b = false;
                                                    }
                                                }
                                                else
                                                {
                                                    b = false;
                                                }
                                                // Example: a saved row with all seven days "yes"
                                                // selects the all image. A row with Saturday blank
                                                // selects six day images, leaves Saturday and all
                                                // unselected, and still becomes an entry.
                                                if(b)
                                                {
                                                    img.Source = "all_selected.png";
                                                }
                                                

                                            }

                                        }

                                        // The column order is all, Monday to Saturday, then
                                        // Sunday, then PRN. The tap handler relies on
                                        // Children[1..7] being Monday..Sunday and Children[8]
                                        // being PRN. Sunday is created as img1 but placed in
                                        // column 7.
                                        grid.Children.Add(img, 0, 0);
                                        grid.Children.Add(img2, 1, 0);
                                        grid.Children.Add(img3, 2, 0);
                                        grid.Children.Add(img4, 3, 0);
                                        grid.Children.Add(img5, 4, 0);
                                        grid.Children.Add(img6, 5, 0);
                                        grid.Children.Add(img7, 6, 0);
                                        grid.Children.Add(img1, 7, 0);
                                        // Subcategories whose name contains "ADL" get no PRN
                                        // column, and their StyleId stays unset. The tap handler
                                        // uses that to avoid touching a ninth child that does not
                                        // exist.
                                        if(!item.SubCategory.Contains("ADL"))
                                        {
                                            // PRN goes into column 8 and becomes grid child 8.
                                            grid.Children.Add(img8, 8, 0);
                                            // StyleId holds the subcategory name. The tap handler
                                            // only checks whether it is blank.
                                            grid.StyleId = item.SubCategory;
                                        }
                                        
                                        // All nine images share one recognizer. The handler finds
                                        // the grid through the image's Parent.
                                        img.GestureRecognizers.Add(imgTappedLayout);
                                        img1.GestureRecognizers.Add(imgTappedLayout);
                                        img2.GestureRecognizers.Add(imgTappedLayout);
                                        img3.GestureRecognizers.Add(imgTappedLayout);
                                        img4.GestureRecognizers.Add(imgTappedLayout);
                                        img5.GestureRecognizers.Add(imgTappedLayout);
                                        img6.GestureRecognizers.Add(imgTappedLayout);
                                        img7.GestureRecognizers.Add(imgTappedLayout);
                                        img8.GestureRecognizers.Add(imgTappedLayout);

                                        // Each question block joins the category before the notes
                                        // block is added, which keeps the notes last.
                                        childLayout.Children.Add(qLayout);
                                    }

                                    // The badge appears only when the category had at least one
                                    // saved answer.
                                    if (index > 0)
                                    {
                                        // CornerRadius 15 is half of the 30-unit width and height,
                                        // which makes the badge a circle.
                                        Frame frame = new Frame
                                        {
                                            BackgroundColor = Color.FromHex("#FF5A09"),
                                            VerticalOptions = LayoutOptions.Center,
                                            HeightRequest = 30,
                                            WidthRequest = 30,
                                            CornerRadius = 15,
                                            Padding = new Thickness(2),
                                            Margin = new Thickness(10, 0, 0, 0),
                                            HasShadow = false,
                                            IsClippedToBounds = true
                                        };
                                        // Shows the count of saved answer rows in this category,
                                        // not the count of questions.
                                        Label lblAnsCount = new Label
                                        {
                                            Text = index.ToString(),
                                            TextColor = Color.White,
                                            FontAttributes = FontAttributes.Bold,
                                            HorizontalOptions = LayoutOptions.Center,
                                            VerticalOptions = LayoutOptions.Center
                                        };
                                        // Shrinks the default label size by one point so the count
                                        // fits the 30-unit circle.
                                        lblAnsCount.FontSize  = lblAnsCount.FontSize -1;
                                        // The label is centred inside the frame.
                                        frame.Content = lblAnsCount;
                                        // Added after the label, so the badge sits at the right
                                        // end of the header and Children[0] stays the toggle
                                        // image.
                                        layout.Children.Add(frame);

                                    }

                                    // The notes block is always the last child of childLayout,
                                    // after every question. The save code finds each category note
                                    // there.
                                    StackLayout notesLayout = new StackLayout
                                    {
                                        Margin = new Thickness(0, 0, 0, 10),
                                        Spacing = 0
                                    };

                                    // Example: a subcategory named Meals gets the heading "Meals
                                    // NOTES".
                                    Label lblNotes = new Label
                                    {
                                        Text = item.SubCategory + " NOTES",
                                        TextColor = Color.FromHex("#21194c"),
                                        FontSize = 15,
                                        Margin = new Thickness(5, 0, 0, 0)
                                    };

                                    // ClassId carries the subcategory id. The save code sends it
                                    // back as SubCatId.
                                    Editor txtNotes = new Editor
                                    {
                                        ClassId = item.SubCategoryId,
                                        Text = item.CategoryNotes,
                                        TextColor = Color.Black,
                                        BackgroundColor = Color.White,
                                        Margin = new Thickness(10, 0, 0, 0),
                                        FontSize = 15
                                    };

                                    // The label comes first and the editor second. The save code
                                    // reads the editor as child 1.
                                    notesLayout.Children.Add(lblNotes);
                                    notesLayout.Children.Add(txtNotes);

                                    // Added after every question, so it is the last child of
                                    // childLayout.
                                    childLayout.Children.Add(notesLayout);
                                    // The container joins root ahead of the summary block and the
                                    // Save button, which are added after the loop.
                                    root.Children.Add(parent);
                                }

                                // After all category containers, root ends with this summary block
                                // and then the Save button. The save code reads the summary editor
                                // at Count - 2.
                                StackLayout mainNotes = new StackLayout
                                {
                                    Spacing = 0,
                                    BackgroundColor = Color.White
                                };

                                // Heading for the plan-wide note, separate from the per-category
                                // notes.
                                Label lblcomments = new Label
                                {
                                    Text = "PLAN OF CARE SUMMARY NOTE",
                                    TextColor = Color.FromHex("#21194c"),
                                    FontSize = 17,
                                    Margin = new Thickness(5, 0, 0, 0)
                                };


                                // Prefilled from the response's notes. The save sends its text
                                // back as Notes.
                                Editor txtcomments = new Editor
                                {
                                    Text = result.notes,
                                    TextColor = Color.Black,
                                    BackgroundColor = Color.White,
                                    Margin = new Thickness(10, 0, 0, 0),
                                    FontSize = 14
                                };
                                // The label is child 0 and the editor child 1, where the save code
                                // looks for it.
                                mainNotes.Children.Add(lblcomments);
                                mainNotes.Children.Add(txtcomments);

                                // Added right after the last category container.
                                root.Children.Add(mainNotes);

                                // The Save button exists only after a "102" reply, so saving is
                                // possible only once a plan has been drawn.
                                try
                                {
                                    // Styled with the same orange as the count badges.
                                    Button btnSave = new Button
                                    {
                                        Text = "SAVE",
                                        TextColor = Color.White,
                                        BackgroundColor = Color.FromHex("#FF5A09"),
                                        FontSize = 17,
                                        Margin = new Thickness(0, 10, 0, 0)
                                    };
                                    btnSave.Clicked += ButtonSave_Clicked;
                                    // Appended last, which makes the summary block the
                                    // second-to-last child of root.
                                    root.Children.Add(btnSave);
                                }
                                catch (Exception)
                                {

                                }
                                
                            }
                            else if(result.responseCode.Equals("104"))
                            {
                                // "104" and any other code differ only in the alert title. Both
                                // leave the page without content.
                                await DisplayAlert("Message","Care Plan for this client is not created", "Ok");
                            }else
                            {
                                await DisplayAlert("Error", "Care Plan for this client is not created", "Ok");
                            }
                        } catch (Exception)
                        {

                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            overlay.IsVisible = false;
        }

        /// <summary>
        /// Collects the current choices and notes into one request. The overlay stays up until the
        /// request ends, and every exception, including network failure, shows a not-saved
        /// message.
        /// </summary>
        async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            // Shown for the whole save and hidden after both success and error.
            overlay.IsVisible = true;
            try
            {
                // The request object is filled step by step below and then posted.
                Req_CarePlanRequest full_data = new Req_CarePlanRequest();
                // Holds the entries that go into questionList.
                List<Req_QuestionList> answerList = new List<Req_QuestionList>();
                foreach (var item in addQuestionList)
                {
                    // isAnsEmpty starts false, and every branch below either sets it to false or
                    // keeps an existing true. So every entry in addQuestionList reaches
                    // answerList, with answer set to "yes".
                    bool isAnsEmpty = false;
                    if(!string.IsNullOrWhiteSpace(item.sunday))
                    {
                        if(item.sunday.Equals("yes"))
                        {
                            isAnsEmpty = false;
                        }
                        else if (isAnsEmpty)
                        {
                            isAnsEmpty = true;
                        }
                    }else if (isAnsEmpty)
                    {
                        isAnsEmpty = true;
                    }

                    if (!string.IsNullOrWhiteSpace(item.monday))
                    {
                        if (item.monday.Equals("yes"))
                        {
                            isAnsEmpty = false;
                        }
                        else if (isAnsEmpty)
                        {
                            isAnsEmpty = true;
                        }
                    }
                    else if (isAnsEmpty)
                    {
                        isAnsEmpty = true;
                    }

                    if (!string.IsNullOrWhiteSpace(item.tuesday))
                    {
                        if (item.tuesday.Equals("yes"))
                        {
                            isAnsEmpty = false;
                        }
                        else if (isAnsEmpty)
                        {
                            isAnsEmpty = true;
                        }
                    }
                    else if (isAnsEmpty)
                    {
                        isAnsEmpty = true;
                    }

                    if (!string.IsNullOrWhiteSpace(item.wednesday))
                    {
                        if (item.wednesday.Equals("yes"))
                        {
                            isAnsEmpty = false;
                        }
                        else if (isAnsEmpty)
                        {
                            isAnsEmpty = true;
                        }
                    }
                    else if (isAnsEmpty)
                    {
                        isAnsEmpty = true;
                    }

                    if (!string.IsNullOrWhiteSpace(item.thursday))
                    {
                        if (item.thursday.Equals("yes"))
                        {
                            isAnsEmpty = false;
                        }
                        else if (isAnsEmpty)
                        {
                            isAnsEmpty = true;
                        }
                    }
                    else if (isAnsEmpty)
                    {
                        isAnsEmpty = true;
                    }

                    if (!string.IsNullOrWhiteSpace(item.friday))
                    {
                        if (item.friday.Equals("yes"))
                        {
                            isAnsEmpty = false;
                        }
                        else if (isAnsEmpty)
                        {
                            isAnsEmpty = true;
                        }
                    }
                    else if (isAnsEmpty)
                    {
                        isAnsEmpty = true;
                    }

                    if (!string.IsNullOrWhiteSpace(item.saturday))
                    {
                        if (item.saturday.Equals("yes"))
                        {
                            isAnsEmpty = false;
                        }
                        else if (isAnsEmpty)
                        {
                            isAnsEmpty = true;
                        }
                    }
                    else if (isAnsEmpty)
                    {
                        isAnsEmpty = true;
                    }

                    if (!isAnsEmpty)
                    {
                        // answer is overwritten with "yes" before sending, including entries whose
                        // days are all "no".
                        item.answer = "yes";
                        // Entries keep addQuestionList order: loaded rows first, then questions
                        // first tapped, in tap order.
                        answerList.Add(item);
                    }

                }
                // The array form is what the request object carries.
                full_data.questionList = answerList.ToArray();
                // These read the field index, the same positions the load used, so patient and
                // client match the plan on screen.
                full_data.patientId = QualaVio.Views.Home.Date_Shifts.careClientuuid[index];
                full_data.clientId = QualaVio.Views.Home.Date_Shifts.strAgencyuuid[index];

                // The second-to-last child of root is the summary-note block, and its editor is
                // child 1. This depends on the Save button being the last child.
                Editor editor = (Editor)((StackLayout)root.Children[root.Children.Count - 2]).Children[1];
                // Matches the fixed catId of the load request.
                full_data.catId = "1";
                // A blank summary leaves Notes unset instead of sending an empty string.
                if(!string.IsNullOrWhiteSpace(editor.Text))
                {
                    // The summary text is sent exactly as typed.
                    full_data.Notes = editor.Text;
                }
                

                // One note per category that has non-blank text.
                List<Req_CategoryNotes> notesList = new List<Req_CategoryNotes>();
                try
                {
                    // Category containers come first in root. At the summary block, the last child
                    // is an Editor, so the cast fails and the catch ends the loop. Notes gathered
                    // before that point are kept. Blank category notes are left out.
                    for (int i = 0; i < root.Children.Count; i++)
                    {
                        // Each category container, whose last child is childLayout.
                        StackLayout parent = (StackLayout)root.Children[i];
                        StackLayout childLayout = (StackLayout)parent.Children[parent.Children.Count - 1];
                        // The last child of childLayout is the notes block.
                        StackLayout tmpstackLayout = (StackLayout)childLayout.Children[childLayout.Children.Count - 1];
                        // Child 1 of the notes block is the category note editor.
                        Editor txtNotes = (Editor)tmpstackLayout.Children[1];
                        if (!string.IsNullOrWhiteSpace(txtNotes.Text))
                        {
                            Req_CategoryNotes itemnote = new Req_CategoryNotes();
                            // SubCatId comes from the editor's ClassId, which was set to the
                            // subcategory id during the load.
                            itemnote.SubCatId = txtNotes.ClassId;
                            itemnote.Notes = txtNotes.Text;
                            // Notes are gathered in root order, which is the response order of the
                            // categories.
                            notesList.Add(itemnote);
                        }
                    }
                } catch(Exception)
                {

                }

               
                // Sends back the plan type the page was loaded with.
                full_data.carePlanType = typeOfCarePlan;
                // May be an empty array when every category note is blank.
                full_data.categoryNotes = notesList.ToArray();

                // Any exception from the request or from reading the reply reaches the catch
                // below.
                await AddClientsCareTasks(full_data);
            } catch(Exception)
            {
                // One message covers every failure, from layout casts to network errors.
                await DisplayAlert("Error", "Data not saved. Try Again!", "Ok");
            }
            // Reached on both paths, so the overlay never stays up after a save attempt ends.
            overlay.IsVisible = false;
        }

        /// <summary>
        /// Posts the request and reports the outcome by response code. Nothing is caught here: HTTP
        /// errors, failed status codes and a null responseCode propagate to the caller's catch,
        /// which shows a not-saved message.
        /// </summary>
        async Task AddClientsCareTasks(Req_CarePlanRequest data)
        {
            // A new client for each save, disposed when the method ends.
            using (HttpClient client = new HttpClient())
            {
                // The save endpoint, under the same service path as the load.
                string actionurl = "https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/ServicesList/addServiceCarePlanUserAnswer";

                // Serialized with Json.NET default settings.
                var json = JsonConvert.SerializeObject(data);

                // Sent as UTF-8 JSON, like the load request.
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await client.PostAsync(actionurl, content);
                // A non-success status throws here and ends the method before any alert, leaving
                // the message to the caller.
                response.EnsureSuccessStatusCode();

                // The reply text is read only after the status check passes.
                string reponsestring = await response.Content.ReadAsStringAsync();
                // Read as the same response type the load uses.
                var result = JsonConvert.DeserializeObject<Res_CarePlanResponse>(reponsestring);
                //Json Deserialise  
              
                if (result.responseCode.Equals("102"))
                {
                    // "102" means success here, the same code that means an existing plan on load.
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                }else if(result.responseCode.Equals("104"))
                {
                    // "104" and any other code both report the save as failed. Only the alert
                    // title differs.
                    await DisplayAlert("Message", "Data not saved. Try Again!", "Ok");
                }else
                {
                    // Any code other than "102" or "104" lands here, and the page keeps its
                    // current choices, so the user can press Save again.
                    await DisplayAlert("Error", "Data not saved. Try Again!", "Ok");
                }
            }
        }
    }
}
