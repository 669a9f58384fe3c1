namespace Solderel.Android
{
    /// <summary>
    /// One student's mark in an attendance save: "p" present, "a" absent, "t" tardy.
    /// </summary>
    public class ClassStudentAttendance
    {
        public string id { get; set; }
        public string atd { get; set; }
    }
}
