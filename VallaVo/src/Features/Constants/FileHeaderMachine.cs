namespace Features.Constants
{
    /// <summary>The target machines of the file header.</summary>
    public enum FileHeaderMachine : ushort
    {
        I386 = 0x14C,
        Arm = 0x1C0,
        ArmNt = 0x1C4,
        Amd64 = 0x8664,
        Arm64 = 0xAA64,
    }
}
