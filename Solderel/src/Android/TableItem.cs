namespace Solderel.Android
{
    /// <summary>
    /// One row of the occurrence picker: a task occurrence by its id and date, or the "all"
    /// row (TaskId "all") that stands for every opening.
    /// </summary>
    public class TableItem
    {
        public string TaskId { get; set; }
        public string Date { get; set; }
        public string endDate { get; set; }
        public bool ischecked { get; set; }
        public bool isFilled { get; set; }
    }
}
