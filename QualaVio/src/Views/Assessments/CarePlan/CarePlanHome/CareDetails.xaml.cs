/*
 * Shows a client's care plan and saves the nurse's changes to it. On construction it posts the
 * selected client's ids, the session token and the plan type to a care plan service. Each returned
 * subcategory becomes a collapsible block holding a checkbox list of questions, a badge counting
 * the "yes" answers and a notes editor. A summary-note editor and a SAVE button follow the blocks.
 * Ticking a box adds that question's id to a shared list, and saving sends each id in that list as
 * a "yes" answer together with the non-empty notes. The tap handlers and the save step find
 * controls by their position in the layout tree, so they depend on the order in which
 * GetCarePlanTasks adds children.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.CarePlan.CarePlanHome
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareDetails : ContentPage
    {
        /// <summary>
        /// Position in the parallel Date_Shifts arrays that selects this client's agency id and
        /// patient id, both for loading and for saving.
        /// </summary>
        int index;
        string typeOfCarePlan = "";
        TapGestureRecognizer tappedLayout = new TapGestureRecognizer();
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        /// <summary>
        /// Builds each category's checkbox list; the checkbox handler reads a start offset from the
        /// ClassId of the group it returns.
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// Question ids that are currently ticked. The list is seeded from the server's "yes"
        /// answers, changed by checkbox taps and sent in full on save.
        /// </summary>
        List<string> questionId_s = new List<string>();
        /// <summary>
        /// Every question id across all categories, in display order. A row's id sits at its
        /// group's start offset plus the row's position in the group.
        /// </summary>
        List<string> instructQuesId = new List<string>();
        /// <summary>
        /// The handlers are attached before GetCarePlanTasks builds the layouts that share these
        /// two recognizers. GetCarePlanTasks is not awaited, so the page appears first and is
        /// filled in when the response arrives.
        /// </summary>
        public CareDetails(int index,string type)
        {
            InitializeComponent();
            tappedLayout.Tapped += TappedLayout_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            this.index = index;
            this.typeOfCarePlan = type;
            GetCarePlanTasks();
        }

        /// <summary>
        /// Expects the sender to be a checkbox row whose first child is the box image and whose
        /// parent is the group built by createVerticalCheckboxGroup. Any cast or index failure is
        /// swallowed and the tap does nothing.
        /// </summary>
        private void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout s = (StackLayout)sender;
                Image img = (Image)s.Children[0];
                // The tapped row's place: where its category's questions start (the group's
                // ClassId) plus the row's place in the group.
                int currentIndex = int.Parse(((StackLayout)s.Parent).ClassId) + ((StackLayout)s.Parent).Children.IndexOf(s);
                // The tick state is read back from the image source's string form, so the compared
                // text must match the file names set below. Example: the first category has 3
                // questions, so the second group's ClassId is "3"; tapping that group's second row
                // (position 1) gives 4, the fifth id overall.
                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";
                    questionId_s.Add(instructQuesId[currentIndex]);
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";
                    questionId_s.Remove(instructQuesId[currentIndex]);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows or hides a category's question-and-notes block when its header is tapped, and
        /// swaps the plus and minus icons to match.
        /// </summary>
        private void TappedLayout_Tapped(object sender, EventArgs e)
        {
            StackLayout s = (StackLayout)sender;
            // The sender is the header row. Its parent is the category container, whose child 1 is
            // the hidden answers block added in GetCarePlanTasks.
            StackLayout quesAnsLayout = (StackLayout)((StackLayout)s.Parent).Children[1];
            Image img = (Image)s.Children[0];
            if (quesAnsLayout.IsVisible == true)
            {
                quesAnsLayout.IsVisible = false;
                img.Source = "careplan_plus.png";
            }
            else
            {
                img.Source = "careplan_minus.png";
                quesAnsLayout.IsVisible = true;
            }
        }
        /// <summary>
        /// Loads the care plan and builds the whole page from it. Any exception, including a
        /// non-success HTTP status, is swallowed, leaving the page partly built or empty.
        /// </summary>
        async Task GetCarePlanTasks()
        {
            // The overlay covers the page while loading and is hidden after the try block whatever
            // the outcome.
            overlay.IsVisible = true;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    var content = "application/json";
                    JObject jsonObject = new JObject();
                    jsonObject.Add("clientId", Date_Shifts.strAgencyuuid[index]);
                    jsonObject.Add("patientId", Date_Shifts.careClientuuid[index]);
                    jsonObject.Add("jwtToken", Utils.Settings.SessionId);
                    jsonObject.Add("carePlanType", typeOfCarePlan);
                    jsonObject.Add("catId","2");
                    HttpResponseMessage response = await client.PostAsync("https://api.careplan.example/WebServices-0.0.1-SNAPSHOT/api/ServicesList/getServiceCarePlan", new StringContent(jsonObject.ToString(), Encoding.UTF8, content));
                    response.EnsureSuccessStatusCode();
                    string responseResult = await response.Content.ReadAsStringAsync();
                    var res = JsonConvert.DeserializeObject<Res_CarePlanResponse>(responseResult);
                    // A blank response code builds nothing and shows no alert.
                    if (!string.IsNullOrWhiteSpace(res.responseCode))
                    {
                        // "102" builds the page, "104" shows a message, and any other code shows
                        // an error.
                        if (res.responseCode.Equals("102"))
                        {
                            foreach (Res_CarePlan_Nurse item in res.servicesListBOList)
                            {
                                // Container children: the header row at 0 and the answers block at
                                // 1. TappedLayout_Tapped and the save step rely on this order.
                                StackLayout suCategoryContainerLayout = new StackLayout()
                                {
                                    HorizontalOptions = LayoutOptions.Fill,
                                    BackgroundColor = Color.FromHex("#f0efed"),
                                    Spacing=0.5
                                };
                                StackLayout categoryLayoutHave = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    HorizontalOptions = LayoutOptions.Fill,
                                    BackgroundColor = Color.White
                                };
                                // One recognizer instance serves every header; the handler tells
                                // them apart through the sender.
                                categoryLayoutHave.GestureRecognizers.Add(tappedLayout);
                                Image img = new Image()
                                {
                                    Source = "careplan_plus.png",
                                    HeightRequest = 15,
                                    WidthRequest = 15,
                                    Margin = new Thickness(10, 10, 0, 10)
                                };
                                Label subCat = new Label()
                                {
                                    TextColor = Color.FromHex("#393939"),
                                    Text = item.SubCategory,
                                    FontSize = 17,
                                    Margin = new Thickness(10, 10, 0, 10)
                                };
                                categoryLayoutHave.Children.Add(img);
                                categoryLayoutHave.Children.Add(subCat);
                                suCategoryContainerLayout.Children.Add(categoryLayoutHave);
                                StackLayout quesAnsLayout = new StackLayout()
                                {
                                    BackgroundColor = Color.FromHex("f0efed"),                                 
                                    IsVisible = false,
                                    Margin = new Thickness(5, 0, 0, 0),
                                    Spacing = 0,
                                    Padding = new Thickness(0.5, 0, 0.5, 0.5)
                                };
                                suCategoryContainerLayout.Children.Add(quesAnsLayout);
                                var instructionList = new List<string>();
                                var instructionValueList = new List<string>();
                                int instructionYesCount = 0;
                                foreach (Task_QuestionList question in item.QuestionList)
                                {
                                    // Normalizes the id to a whole number, so "12.0" becomes 12.0,
                                    // then 12, then "12". A non-numeric id throws, and the outer
                                    // catch stops the build.
                                    question.QuestionId = Convert.ToInt64(Math.Floor(Convert.ToDouble(question.QuestionId))).ToString();
                                    instructionList.Add(question.Question);
                                    // Each question's id takes the next position across all
                                    // categories, the position the checkbox handler reads from the row.
                                    instructQuesId.Add(question.QuestionId);
                                    // A null answer list means the question has no saved answers.
                                    if (question.UserAnwser != null)
                                    {
                                        foreach (Task_Answers ques in question.UserAnwser)
                                        {
                                            // Only an exact lowercase "yes" counts. Each such
                                            // answer adds one to the badge count and one entry to
                                            // questionId_s.
                                            if (!string.IsNullOrWhiteSpace(ques.Answer) && ques.Answer.Equals("yes"))
                                            {                                              
                                                instructionValueList.Add(question.Question);
                                                questionId_s.Add(question.QuestionId);
                                                instructionYesCount = instructionYesCount + 1;
                                            }
                                        }
                                    }
                                }
                                var instructions = checkbox.createVerticalCheckboxGroup(instructionList, instructionValueList, checkBoxclicked);
                                // The start offset of this category's ids within instructQuesId.
                                // The ids were just appended, so subtracting this category's count
                                // gives where they begin. Example: after categories of 3 and 4
                                // questions the count is 7, and 7 − 4 = 3.
                                instructions.ClassId = (instructQuesId.Count - instructionList.Count).ToString();
                                quesAnsLayout.Children.Add(instructions);
                                // The badge is shown only when there is at least one "yes". It is
                                // set once from the server answers, and later checkbox taps do not
                                // update it.
                                if (instructionYesCount>0)
                                {
                                    Frame roundFrame = new Frame()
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
                                    Label labelRound = new Label()
                                    {
                                        Text = "" + instructionYesCount,
                                        TextColor = Color.White,
                                        FontAttributes = FontAttributes.Bold,
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Center
                                    };
                                    // Makes the badge number one point smaller than the label's
                                    // default size.
                                    labelRound.FontSize = labelRound.FontSize - 1;
                                    roundFrame.Content = labelRound;
                                    categoryLayoutHave.Children.Add(roundFrame);
                                }
                                StackLayout noteLayout = new StackLayout(){ Spacing=0,Margin=new Thickness(0,0,0,10)};
                                Label noteLabel = new Label(){Text=item.SubCategory+" NOTES",TextColor=Color.FromHex("#21194c"),FontSize=15, Margin = new Thickness(5, 0, 0, 0) };
                                // The editor's ClassId holds the subcategory id, which the save
                                // step sends back as SubCatId.
                                Editor editor = new Editor(){ ClassId= item.SubCategoryId,Text=item.CategoryNotes, TextColor = Color.Black, BackgroundColor = Color.White, Margin = new Thickness(10, 0, 0, 0), FontSize = 15 };
                                noteLayout.Children.Add(noteLabel);
                                noteLayout.Children.Add(editor);
                                // The notes block must stay the last child of the answers block,
                                // because the save step reads the last child.
                                quesAnsLayout.Children.Add(noteLayout);
                                root.Children.Add(suCategoryContainerLayout);
                            }
                            // The summary block is added after all categories and the SAVE button
                            // after it, so the summary is always second from the end of root.
                            StackLayout caryContainerLayout = new StackLayout() {Spacing = 0, BackgroundColor = Color.White};                            
                            Label garsaNiaLabel = new Label(){Text="PLAN OF CARE SUMMARY NOTE" ,TextColor=Color.FromHex("#393939"),FontSize=17, Margin = new Thickness(5, 0, 0, 0) };
                            Editor carefyEditor = new Editor() { Text =res.notes, TextColor = Color.Black, BackgroundColor = Color.White,Margin= new Thickness(10, 0, 0, 0),FontSize=14};
                            caryContainerLayout.Children.Add(garsaNiaLabel);
                            caryContainerLayout.Children.Add(carefyEditor);
                            root.Children.Add(caryContainerLayout);
                            try
                            {
                                Button save = new Button()
                                {
                                    Text="SAVE",
                                    TextColor=Color.White,
                                    BackgroundColor=Color.FromHex("#FF5A09"),
                                    FontSize=17,Margin=new Thickness(0,10,0,0),
                                    HeightRequest=50,
                                };
                                save.Clicked += ButtonSave_Clicked;
                                root.Children.Add(save);
                            }
                            catch (Exception) { }
                        }
                        else if(res.responseCode.Equals("104"))
                        {
                            await DisplayAlert("Message", "Care Plan for this client is not created", "Ok");
                        }
                        else
                        {
                            await DisplayAlert("Error", "Care Plan for this client is not created", "Ok");
                        }
                    }
                }
            }
            catch (Exception) { }

            overlay.IsVisible = false;
        }
        /// <summary>
        /// Collects the ticked question ids, the summary note and the non-empty category notes into
        /// one request and posts it. Any failure shows a "not saved" alert.
        /// </summary>
        private async void ButtonSave_Clicked(object sender, EventArgs e)
        {
            overlay.IsVisible = true;
            try
            {
                Req_CarePlanRequest requestBody = new Req_CarePlanRequest();
                List<Req_QuestionList> answers = new List<Req_QuestionList>();
                // Every ticked id is sent with the answer "yes". Unticked questions are left out
                // rather than sent as "no".
                foreach (var ques in questionId_s)
                {
                    Req_QuestionList request = new Req_QuestionList();
                    request.questionId = ques;
                    request.answer = "yes";
                    answers.Add(request);
                }
                requestBody.questionList = answers.ToArray();                
                requestBody.patientId = Date_Shifts.careClientuuid[index];
                requestBody.clientId = Date_Shifts.strAgencyuuid[index];
                // Relies on root holding only what GetCarePlanTasks added, with the summary
                // container second to last and its editor at child 1.
                Editor summaryNoteEditor = (Editor)((StackLayout)root.Children[root.Children.Count - 2]).Children[1];
                requestBody.catId = "2";
                // A blank summary leaves Notes unset rather than sending empty text.
                if (!string.IsNullOrWhiteSpace(summaryNoteEditor.Text))
                {
                    requestBody.Notes = summaryNoteEditor.Text;
                }
                List<Req_CategoryNotes> reqCategorySave = new List<Req_CategoryNotes>();
                try
                {
                    // Each category container's last child is its answers block, whose last child
                    // is the notes layout. At the summary container the last child is an Editor,
                    // so the cast throws. The catch ends the loop there, after every category has
                    // been read, and the SAVE button is never reached.
                    for (int i = 0; i < root.Children.Count; i++)
                    {
                        StackLayout categoryContainerLayout = (StackLayout)root.Children[i];
                        StackLayout quesAnsLayout = (StackLayout)categoryContainerLayout.Children[categoryContainerLayout.Children.Count - 1];
                        Editor categoryNotesEditor = (Editor)((StackLayout)quesAnsLayout.Children[quesAnsLayout.Children.Count - 1]).Children[1];
                        // Blank notes are skipped, so only categories with text are sent.
                        if (!string.IsNullOrWhiteSpace(categoryNotesEditor.Text))
                        {
                            Req_CategoryNotes request = new Req_CategoryNotes();
                            request.SubCatId = categoryNotesEditor.ClassId;
                            request.Notes = categoryNotesEditor.Text;
                            reqCategorySave.Add(request);
                        }
                    }
                }
                catch (Exception) { }
                // Sends the same plan type the page was loaded with.
                requestBody.carePlanType = typeOfCarePlan;
                requestBody.categoryNotes = reqCategorySave.ToArray();
                // Any failure here, including a non-success HTTP status, is caught below and
                // reported to the user with an alert.
                await AddClientsCareTasks(requestBody);
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Data not saved. Try Again!", "Ok");
            }
            overlay.IsVisible = false;
        }
        /// <summary>
        /// Posts the answers and reports the service's response code to the user. Exceptions are
        /// not caught here; the caller handles them.
        /// </summary>
        async Task AddClientsCareTasks(Req_CarePlanRequest data)
        {
            using (HttpClient client = new HttpClient())
            {
                var json = JsonConvert.SerializeObject(data);
                var content = "application/json";
                HttpResponseMessage response = await client.PostAsync("https://api.careplan.example/WebServices-0.0.1-SNAPSHOT/api/ServicesList/addServiceCarePlanUserAnswer", new StringContent(json, Encoding.UTF8, content));
                // A non-success status throws here, and ButtonSave_Clicked turns that into the
                // "not saved" alert.
                response.EnsureSuccessStatusCode();
                string responseResult = await response.Content.ReadAsStringAsync();
                var res = JsonConvert.DeserializeObject<Res_CarePlanResponse>(responseResult);
                // "102" means saved, and both "104" and any other code report that the data was
                // not saved. A missing response code throws, which also reaches the caller's
                // alert.
                if (res.responseCode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data saved successfully", "Ok");
                }
                else if (res.responseCode.Equals("104"))
                {
                    await DisplayAlert("Message", "Data not saved. Try Again!", "Ok");
                }
                else
                {
                    await DisplayAlert("Error", "Data not saved. Try Again!", "Ok");
                }
            }
        }
    }
}
