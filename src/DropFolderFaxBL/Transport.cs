namespace DropFolderFaxBL
{
    /// <summary>
    /// A transport as the preferences list shows it: Name is the setting's value, Description
    /// the text shown.
    /// </summary>
    public class Transport
    {
        public Transport(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
    }
}
