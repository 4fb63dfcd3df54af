namespace OSHASafety
{
    /// <summary>
    /// A regulation part or one of its sections, as the guide lists it.
    /// </summary>
    public class RegulationCategory
    {
        public string Title { get; set; }
        public string Id { get; set; }
        public string Url { get; set; }
        public string DataPath { get; set; }
        public string IconPath { get; set; }
        public string Description { get; set; }
        public bool HasChildren { get; set; }
        public bool Locked { get; set; }
    }
}
