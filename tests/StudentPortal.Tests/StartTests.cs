/*
 * Checks signing in, the notice board each student lands on, and the side menu's pages. Each check
 * types commands into one phone run and reads the printed headers and rows.
 */
using System.Linq;
using Xunit;
using static StudentPortal.Tests.PhoneSession;

namespace StudentPortal.Tests
{
    public class StartTests
    {
        [Fact]
        public void SignIn()
        {
            // Tapping Login with empty fields gives one alert, and a wrong password gives another.
            // In both cases the Login page is the last one printed.
            string empty = Run("tap Login");
            Assert.Contains("ALERT Alert: Please Enter UserName and Password", empty);

            string wrong = Run("type txtUserName ahmad", "type txtPassword ahmad123&x", "tap Login");
            Assert.Contains("ALERT Alert: Invalid UserName Or Password", wrong);
            Assert.StartsWith("== Login", LastPage(wrong));

            string page = LastPage(SignedIn("ahmad", "ahmad123"));
            Assert.StartsWith("== Master > Announcements", page);
            Assert.Contains("Notice Board", page);
        }

        [Fact]
        public void NoticeBoardShowsTheStudentsNotices()
        {
            // Each student sees only their own notices. The second check shows that & in a notice
            // is printed as it is stored.
            string board = LastPage(SignedIn("sara", "sara456"));
            Assert.Contains("1. Internship fair | 2026-12-18 | Business firms meet students", board);
            Assert.DoesNotContain("Midterm exams", board);
            Assert.Contains("2. Printer output & error log | 2026-12-12 | Bring the error log & the printed output of lab 2 to the IT desk.",
                LastPage(SignedIn("omid", "omid789")));

            // select 2 opens the second notice, whose title, date and text are each printed as a
            // label.
            string notice = LastPage(SignedIn("ahmad", "ahmad123", "select 2"));
            Assert.StartsWith("== Master > AnnouncementDetails", notice);
            Assert.Contains("label: Library hours", notice);
            Assert.Contains("label: 2026-12-10", notice);
            Assert.Contains("label: The library stays open until 8 pm during the exam weeks.", notice);
        }

        [Fact]
        public void EachMenuItemOpensItsPage()
        {
            var menu = new[]
            {
                ("Personal Info", "Master > StudentInfo"), ("Fee Info", "Master > Fee"), ("My Subjects", "Master > Courses"),
                ("My Schedule", "Master > Schedule"), ("Online Library", "Master > Library"), ("Complaints", "Master > Complaint"),
                ("FAQs", "Master > FAQ"), ("Dashboard", "Master > Announcements"), ("LogOut", "Login"),
            };
            string screen = SignedIn("omid", "omid789", menu.Select(m => "menu " + m.Item1).ToArray());
            // Only the last headers are compared, because the login and dashboard pages are
            // printed before the menu commands run. LogOut must end on Login.
            var headers = screen.Split('\n').Where(l => l.StartsWith("== ")).Select(l => l.Substring(3)).ToArray();
            Assert.Equal(menu.Select(m => m.Item2), headers.Skip(headers.Length - menu.Length));
        }
    }
}
