namespace VallaVo
{
    /// <summary>The kind of file a process event is about (ProcessItem.FileType).</summary>
    internal enum FileTypeName
    {
        BINARY = 0,
        EMBEDDED = 1,
        SCRIPT = 2,
        SIGNED_INSTALLER = 3,
    }

    /// <summary>The kernel lockdown setting (the index of its combo box).</summary>
    internal enum KernelLockDown
    {
        DISABLED = 0,
        SMART = 1,
        ALWAYS_ON = 2,
    }

    /// <summary>What happens to links opened from an e-mail client (the index of its combo box).</summary>
    internal enum SandboxSettings
    {
        DISABLED = 0,
        PROMPT = 1,
        CHECKED = 2,
    }

    /// <summary>The answer of the web-app and vulnerable-app checks.</summary>
    internal enum AllowBlockDelete
    {
        INACTIVE = 0,
        ACTIVE = 1,
    }
}
