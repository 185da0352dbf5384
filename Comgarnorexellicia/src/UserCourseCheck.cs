/*
 * Checks the user's course with the database server during loading, and ends the application when
 * the course is not accepted or cannot be read.
 */
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.util;
using com.tordetra;

namespace com.garnorex.ellicia
{
    public class UserCourseCheck
    {
        private static DBServerHttpConnector connector;

        private const int COURSE_OK = 1;
        private const int COURSE_NG = 2;
        private const int COURSE_TR = 3;
        private const int COURSE_TI = 4;
        private const int COURSE_MK = 5;
        private const int COURSE_KK = 6;

        /// <summary>
        /// Maps the state string to the COURSE_ codes 1 to 6; null or any other string gives 0.
        /// </summary>
        private static int getCourse()
        {
            string course = connector.getUserState();
            if (course == null)
            {
                return 0;
            }
            if ("OK".Equals(course))
            {
                return 1;
            }
            if ("NG".Equals(course))
            {
                return 2;
            }
            if ("TR".Equals(course))
            {
                return 3;
            }
            if ("TI".Equals(course))
            {
                return 4;
            }
            if ("MK".Equals(course))
            {
                return 5;
            }
            if ("KK".Equals(course))
            {
                return 6;
            }
            return 0;
        }

        /// <summary>
        /// KK, OK, NG and TI pass. TR and MK show an error dialog and terminate the application,
        /// then return false just like an unknown course (0).
        /// </summary>
        private static bool checkOfficial()
        {
            switch (getCourse())
            {
                case COURSE_KK:
                    return true;
                case COURSE_TR:
                case COURSE_MK:
                    DialogUtil.showError("Error", "ﾏｰｹｯﾄ版のｱﾌﾟﾘを起動してください。");
                    StarApplication.getThisStarApplication().terminate();
                    break;
                case COURSE_OK:
                case COURSE_NG:
                case COURSE_TI:
                    return true;
            }
            return false;
        }

        private static void exit()
        {
            DialogUtil.showError("Error", "通信に失敗したため終了します。");
            StarApplication.getThisStarApplication().terminate();
        }

        /// <summary>
        /// Shows the course message on the loading display, then fetches the state through a new
        /// connector; a false check leads to exit(). The connector is dropped afterwards.
        /// </summary>
        public static void execute()
        {
            LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_COURSE_CHECK);
            connector = new DBServerHttpConnector();
            if (!checkOfficial())
            {
                exit();
            }
            connector = null;
        }
    }
}
