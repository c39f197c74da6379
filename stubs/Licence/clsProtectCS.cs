// Stand-in for the licence library clsProtectCS (the wrapper of Cli_LP.dll), which is not served.
// It never activates: LPIsActivated and IsOnlineActivatedLP answer 0 and every activation or
// reactivation is refused. The trial is counted from the first run: the first-run date is kept in
// a file beside the licence file the program names (SetLicenseFilePathLP), or under the user's
// application data when that path is empty, and GetDaysLeftLP and LPIsExpired answer from it.
// Turning the clock back does not lengthen the trial, and a trial file that cannot be read
// counts as an expired trial. LPEndApplication ends the program.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// The licence calls of the program, as static methods.
/// </summary>
public static class clsProtectCS
{
    #region Private Members

    private static string m_licenseFilePath = string.Empty;
    private static string m_productName = string.Empty;
    private static int m_trialDays = 30;

    #endregion

    #region Settings

    /// <summary>Sets where the licensing library is; the stand-in has none to load.</summary>
    public static void SetDllPathLP(string path)
    {
    }

    /// <summary>Sets the protection mode.</summary>
    public static void SetModeLP(int mode)
    {
    }

    /// <summary>Sets the licence file; the trial file is kept beside it.</summary>
    public static void SetLicenseFilePathLP(string path)
    {
        m_licenseFilePath = path ?? string.Empty;
    }

    /// <summary>Sets the key file. No key activates the stand-in.</summary>
    public static void SetKeyFilePathLP(string path)
    {
    }

    /// <summary>Sets the file of the library's own messages.</summary>
    public static void SetMessagesFileName(string fileName)
    {
    }

    /// <summary>Sets the activation service; the stand-in asks no service, it refuses.</summary>
    public static void SetActivationServiceURL(string url)
    {
    }

    /// <summary>Sets the product version ID.</summary>
    public static void SetProductVersionIdLP(int versionId)
    {
    }

    /// <summary>Sets the licence type.</summary>
    public static void SetLicenseTypeLP(int licenseType)
    {
    }

    /// <summary>Sets the length of the trial in days.</summary>
    public static void SetTrialDaysLP(int days)
    {
        m_trialDays = days;
    }

    /// <summary>Sets the activation mode (online or by phone).</summary>
    public static void SetActivationModeLP(int mode)
    {
    }

    /// <summary>Sets the product to activate.</summary>
    public static void SetProductInfo1LP(string productName, string productId, string versionId)
    {
        m_productName = productName ?? string.Empty;
    }

    #endregion

    #region Activation

    /// <summary>
    /// Starts the trial on the first run and shows the trial notice: the days left, or that the
    /// trial has ended. Activation is not offered, since it is always refused.
    /// </summary>
    public static void ActivateWithTrialDialogsLP(string productName, int trialDays, string title)
    {
        m_productName = productName ?? string.Empty;
        m_trialDays = trialDays;
        int daysLeft = GetDaysLeftLP(trialDays);
        string notice = daysLeft > 0
            ? productName + " is running as a trial version: " + daysLeft.ToString(CultureInfo.InvariantCulture) + " of " + trialDays.ToString(CultureInfo.InvariantCulture) + " days left."
            : productName + ": the trial period has ended.";
        MessageBox.Show(notice, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>1 when the product is activated: never.</summary>
    public static int LPIsActivated()
    {
        return 0;
    }

    /// <summary>1 when the product was activated online: never.</summary>
    public static int IsOnlineActivatedLP()
    {
        return 0;
    }

    /// <summary>Checks the activation; there is none, so the licence is not valid (0).</summary>
    public static int ValidateLicenseLP(int mode)
    {
        return 0;
    }

    /// <summary>Asks to reactivate; the licence server refuses, so it returns 0.</summary>
    public static int Reactivate1LP()
    {
        MessageBox.Show("Activation was refused: the licence server does not activate this copy.", m_productName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return 0;
    }

    /// <summary>Shows the licence package: a trial with the days it has left.</summary>
    public static void ShowPackageInformationLP()
    {
        MessageBox.Show(m_productName + ": trial version, " + GetDaysLeftLP(m_trialDays).ToString(CultureInfo.InvariantCulture) + " days left.", m_productName, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Fills the licensed product's information. A trial has no licensed product, so the texts
    /// are left empty and the numbers as they were given.
    /// </summary>
    public static void GetLicenseProductInfoLP(StringBuilder productName, StringBuilder productVersion, StringBuilder moduleInfo,
        ref int value1, ref int value2, ref int value3, ref int value4, ref int value5)
    {
    }

    /// <summary>Gives the next licensed module; a trial has none, so false.</summary>
    public static bool GetLicenseModuleInfoLP(StringBuilder moduleName, StringBuilder moduleVersion, StringBuilder moduleInfo,
        ref int value1, ref int value2, ref int value3, ref int value4, ref int value5)
    {
        return false;
    }

    /// <summary>Ends the program, with a non-zero exit code: it did not run.</summary>
    public static void LPEndApplication()
    {
        Environment.Exit(1);
    }

    #endregion

    #region Trial

    /// <summary>Days of the trial left: trialDays less the whole days since the first run, 0 at least.</summary>
    public static int GetDaysLeftLP(int trialDays)
    {
        int daysUsed = DaysUsed();
        return daysUsed >= trialDays ? 0 : trialDays - daysUsed;
    }

    /// <summary>1 when the trial of trialDays days has ended, else 0.</summary>
    public static int LPIsExpired(int trialDays)
    {
        return DaysUsed() >= trialDays ? 1 : 0;
    }

    /// <summary>
    /// Whole days since the first run. The trial file holds the first-run date and the latest
    /// date seen, so that a clock set back counts from the latest date; it is made on the first
    /// run. A trial file that cannot be read counts as a trial used up.
    /// </summary>
    private static int DaysUsed()
    {
        string path = TrialFilePath();
        DateTime today = DateTime.Today;
        DateTime firstRun;
        DateTime lastSeen;
        if (!File.Exists(path))
        {
            firstRun = today;
            lastSeen = today;
        }
        else
        {
            try
            {
                string[] lines = File.ReadAllLines(path);
                firstRun = DateTime.ParseExact(lines[0].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                lastSeen = DateTime.ParseExact(lines[1].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return int.MaxValue;
            }
        }
        if (today > lastSeen)
        {
            lastSeen = today;
        }
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, new string[] { firstRun.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), lastSeen.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) });
        }
        catch (Exception)
        {
            return int.MaxValue;
        }
        return (int)(lastSeen - firstRun).TotalDays;
    }

    /// <summary>
    /// The trial file: beside the licence file (lp.lic gives lp.trial), or Cli_LP/trial.dat under
    /// the user's application data when no licence file is set.
    /// </summary>
    private static string TrialFilePath()
    {
        if (m_licenseFilePath.Length > 0)
        {
            return Path.ChangeExtension(m_licenseFilePath, ".trial");
        }
        return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Cli_LP"), "trial.dat");
    }

    #endregion
}
