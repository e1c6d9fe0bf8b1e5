namespace Features
{
    /// <summary>A function the image exports by name.</summary>
    public class ExportFunction
    {
        public string Name { get; }

        public ExportFunction(string name)
        {
            Name = name;
        }
    }
}
