using System.Collections.Generic;

namespace QualaVio
{
    /// <summary>
    /// State shared with the Interactions page: the clients it searches, the signed-in user, and
    /// the interaction being logged or opened.
    /// </summary>
    public partial class App
    {
        public static List<QualaVio.Models_restructure.CaregiversDir.Client> clients = new List<QualaVio.Models_restructure.CaregiversDir.Client>();

        public static QualaVio.Models_restructure.AuthModel auth_model = new QualaVio.Models_restructure.AuthModel { result = new QualaVio.Models_restructure.AuthResult { id = "" } };

        public static QualaVio.Models_restructure.IntractionModel.Intraction interaction;

        public static QualaVio.Models_restructure.IntractionModel.Intraction SelectedIntraction;
    }
}
