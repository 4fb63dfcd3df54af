namespace HazMat.Model
{
    /// <summary>
    /// A picture in one of an issue's slots, found by the slot's Key.
    /// </summary>
    public class Attachment
    {
        public string Key { get; set; }
        public string Filename { get; set; }
        public string Thumbnail { get; set; }
    }

    public enum IssueType { Unknown, Reported, Violation, Nuissance, Other }

    public enum IssuePriority { Low, Medium, High }
}
