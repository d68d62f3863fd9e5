/*
 * Wraps a code and message around an array of schedule rows, each tied to a client id and laid out
 * as a fixed set of fields per weekday rather than a collection. Each of the seven days has three
 * unit fields, an Auth field and a field named after the day, all strings. Code that loops over
 * days must name each property or use reflection.
 */
namespace QualaVio.Models.Response
{
    public class JsonResponse_Schedule
    {
        public string responseCode { get; set; }

        public string responseMessage { get; set; }

        public ScheduleModel[] dataList { get; set; }
    }

    public class ScheduleModel
    {
        public string CareClientUUID { get; set; }
        /// <summary>
        /// For each day, the once-daily, Am and Pm fields are separate strings, and nothing here
        /// ties them together or fills one from the others.
        /// </summary>
        public string MondayUnitOnceDaily { get; set; }

        public string MondayAmUnites { get; set; }

        public string MondayPmUnites { get; set; }

        public string TuesdayUnitOnceDaily { get; set; }

        public string TuesdayAmUnites { get; set; }

        public string TuesdayPmUnites { get; set; }


        public string WednesdayUnitOnceDaily { get; set; }

        public string WednesdayAmUnites { get; set; }

        public string WednesdayPmUnites { get; set; }

        public string ThrusdayUnitOnceDaily { get; set; }

        public string ThrusdayAmUnites { get; set; }

        public string ThrusdayPmUnites { get; set; }


        public string FridayUnitOnceDaily { get; set; }

        public string FridayAmUnites { get; set; }

        public string FridayPmUnites { get; set; }

        public string SaturdayUnitOnceDaily { get; set; }

        public string SaturdayAmUnites { get; set; }

        public string SaturdayPmUnites { get; set; }

        public string SundayUnitOnceDaily { get; set; }

        public string SundayAmUnites { get; set; }

        public string SundayPmUnites { get; set; }

        /// <summary>
        /// The Auth fields run from Sunday to Saturday, unlike the Monday-first order above;
        /// declaration order does not affect binding by name.
        /// </summary>
        public string SundayAuth { get; set; }

        public string MondayAuth { get; set; }

        public string TuesdayAuth { get; set; }

        public string WednesdayAuth { get; set; }

        public string ThursdayAuth { get; set; }

        public string FridayAuth { get; set; }

        public string SaturdayAuth { get; set; }

        public string Friday { get; set; }

        public string Monday { get; set; }

        public string Saturday { get; set; }

        public string Sunday { get; set; }

        public string Thursday { get; set; }

        public string Tuesday { get; set; }

        public string  Wednesday { get; set; }


    }
}
