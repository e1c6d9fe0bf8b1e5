namespace Features
{
    /// <summary>A function the image imports: by name, or by ordinal when Name is null.</summary>
    public class ImportFunction
    {
        public string Name { get; }
        public string DLL { get; }
        public ushort Ordinal { get; }

        public ImportFunction(string name, string dll, ushort ordinal)
        {
            Name = name;
            DLL = dll;
            Ordinal = ordinal;
        }
    }
}
