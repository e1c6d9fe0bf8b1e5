using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace VallaVo
{
    class StartupManager
    {
        private const string APP_NAME = "VallaVo";
        private const string STARTUP_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";

        static internal void EnableStartup(bool enable)
        {
            string appPath = string.Empty;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(STARTUP_KEY, true))
                {
                    if (key == null)
                    {
                        MessageBox.Show("Startup registry key not found. Cannot manage startup", "Startup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if (enable)
                    {
                        // Set the path of your application executable
                        appPath = Application.ExecutablePath;
                        key.SetValue(APP_NAME, appPath);
                    }
                    else
                    {
                        // Remove the startup entry
                        if (key.GetValue(APP_NAME) != null)
                        {
                            key.DeleteValue(APP_NAME);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error managing startup: " + ex.Message, "Startup Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Method to check if the application is set to start at login
        static internal bool IsStartupEnabled()
        {
            try
            {
                // Open the Run registry key
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(STARTUP_KEY, false))
                {
                    if (key == null) return false;

                    // Read the value from the Run key
                    object value = key.GetValue(APP_NAME);
                    string registeredPath = value != null ? value.ToString() : null;

                    // Check if the registered path equals the current executable path
                    return !string.IsNullOrEmpty(registeredPath) && registeredPath == Application.ExecutablePath;
                }
            }
            catch
            {
                return false;
            }
        }

    }
}
