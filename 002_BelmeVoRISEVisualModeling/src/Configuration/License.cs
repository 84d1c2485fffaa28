/*
 * Keeps a per-user license record as a four-line text file in the application-data folder: an
 * installation hash, a GUID, an optional trial expiry and a verification hash. The constructor
 * loads that file. When neither the file nor the registry marker exists, or when loading fails, it
 * creates a 14-day trial instead. Validity is recomputed on every read: the stored hashes must
 * match hashes rebuilt from the current folder, machine and user names and from the stored fields,
 * and a trial must not be past its date. Activate and the trial path set the installation sum
 * before the verification sum, then Save writes the file and the registry marker.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

namespace BelmeVo.RISE_Visual_Modeling.Configuration
{
  /// <summary>
  /// The license.
  /// </summary>
  internal class License
  {
    /// <summary>
    /// License folder.
    /// </summary>
    private string _licFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"RISE to Galletia Software\RISE Visual Modeling");
    /// <summary>
    /// License name..
    /// </summary>
    private string _licName = "License.txt";
    /// <summary>
    /// GUID.
    /// </summary>
    private string _guid;
    /// <summary>
    /// Valid until.
    /// </summary>
    private DateTime? _validUntil = null;
    /// <summary>
    /// Valid until string.
    /// </summary>
    public string ValidUntilString
    {
      get 
      {
        if (!_validUntil.HasValue)
          return null;
        // The "s" pattern with invariant culture gives the same text that the constructor parses
        // back with ParseExact, so the verification hash does not depend on the current culture.
        return _validUntil.Value.ToString("s", CultureInfo.InvariantCulture);
      }
    }
    /// <summary>
    /// Installation sum.
    /// </summary>
    private string _installationSum;
    /// <summary>
    /// Installation sum.
    /// </summary>
    public string InstallationSum
    {
      get
      {
        // Ties the license to this folder path, machine and user, so a license file copied to
        // another account produces a different value and IsValid fails.
        return MD5(_licFolder + (Environment.MachineName ?? "") + (Environment.UserName ?? ""));
      }
    }
    /// <summary>
    /// Verification sum.
    /// </summary>
    private string _verificationSum;
    /// <summary>
    /// Verification sum.
    /// </summary>
    public string VerificationSum
    {
      get 
      {
        // Hashes the stored installation sum rather than the live one, so _installationSum must be
        // set before this is read. A null expiry contributes an empty string, so a full license
        // hashes only the sum and the GUID.
        return MD5((_installationSum ?? "") + (_guid ?? "") + (ValidUntilString ?? ""));
      }
    }
    /// <summary>
    /// License text.
    /// </summary>
    public string LicenseText
    {
      get { return (_installationSum ?? "") + "\r\n" + (_guid ?? "") + "\r\n" + (ValidUntilString ?? "") + "\r\n" + (_verificationSum ?? ""); }
    }

    /// <summary>
    /// True if trial.
    /// </summary>
    public bool IsTrial
    {
      get { return _validUntil.HasValue; }
    }

    /// <summary>
    /// True if valid.
    /// </summary>
    public bool IsValid
    {
      get 
      {
        // The comparisons ignore case, so lower-case hex digits in the file still match the
        // upper-case values computed here.
        return
          (string.Compare(_verificationSum, VerificationSum, true) == 0)
          &&
          (string.Compare(_installationSum, InstallationSum, true) == 0)
          &&
          (!IsTrial || !HasExpired);
      }
    }

    /// <summary>
    /// True if trial has expired.
    /// </summary>
    public bool HasExpired
    {
      get 
      {
        if (IsTrial)
        {
          int result = DateTime.Now.CompareTo(_validUntil.Value);
          // Only a time strictly later than the expiry counts as expired. Local time is used both
          // when the trial is written and when it is checked.
          return result > 0;
        }
        return false;
      }
    }

    public bool PreviouslyInstalled
    {
      get
      {
        try
        {
          // Only the existence of the key is checked. It is the marker that decides whether a
          // missing license file yields a new trial. Any registry error reads as not installed.
          return Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\SYVAZO Software\RISEVisualModeling", false) != null;
        }
        catch (Exception)
        {
        }

        return false;
      }
    }
    /// <summary>
    /// Init from license.
    /// </summary>
    public License()
    {
        try
        {
          if (File.Exists(Path.Combine(_licFolder, _licName)))
          {
            string[] contents = File.ReadAllLines(Path.Combine(_licFolder, _licName));
            // With any other line count all fields stay null, so IsValid compares null with real
            // hashes and returns false.
            if (contents.Length == 4)
            {
              _installationSum = contents[0];
              _guid = contents[1];
              // An empty third line means no expiry, which is a full license. A malformed date
              // throws and ends in the catch below.
              _validUntil = string.IsNullOrEmpty(contents[2]) ? null : (DateTime?)DateTime.ParseExact(contents[2], "s", CultureInfo.InvariantCulture);
              _verificationSum = contents[3];
            }
          }
          else if (!PreviouslyInstalled)
          {
            GenerateTrialLicense();
          }
          else
          {
            // The marker exists but the file is gone, so only a new GUID is set and no sums. The
            // license stays invalid until Activate is called.
            _guid = Guid.NewGuid().ToString();
          }
        }
        catch (Exception)
        {
          // Any read or parse error replaces the loaded state with a new trial and overwrites the
          // file.
          GenerateTrialLicense();
        }
    }

    /// <summary>
    /// Compute MD5 hash from string.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private string MD5(string data)
    {
      return MD5(new UTF8Encoding().GetBytes(data));
    }

    /// <summary>
    /// Compute MD5 hash from bytes.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private string MD5(byte[] data)
    {
       // Gives 32 upper-case hex digits, with the dashes that BitConverter inserts removed.
       return BitConverter.ToString((new MD5CryptoServiceProvider()).ComputeHash(data)).ToUpper().Replace("-", "");
    }

    /// <summary>
    /// Activate.
    /// </summary>
    /// <param name="licenseGUID"></param>
    public void Activate(string licenseGUID)
    {
      _guid = licenseGUID;
      _validUntil = null;
      _installationSum = InstallationSum;
      // Must come after the installation sum line, because VerificationSum reads _installationSum.
      _verificationSum = VerificationSum;

      Save();
    }

    /// <summary>
    /// Trial license.
    /// </summary>
    private void GenerateTrialLicense()
    {
      // The trial lasts 14 days from the current local time.
      _validUntil = DateTime.Now.AddDays(14);
      _guid = Guid.NewGuid().ToString();
      _installationSum = InstallationSum;
      _verificationSum = VerificationSum;

      Save();
    }

    /// <summary>
    /// Save.
    /// </summary>
    public void Save()
    {
      try
      {
        if (!Directory.Exists(_licFolder))
        {
          Directory.CreateDirectory(_licFolder);
        }

        File.WriteAllText(Path.Combine(_licFolder, _licName), LicenseText);

        // The marker keys are created only once. Every error in Save is swallowed, so a failed
        // write leaves the license only in memory.
        if (!PreviouslyInstalled)
        {
          Microsoft.Win32.RegistryKey syvazoSoftwareKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\SYVAZO Software", false);
          if (syvazoSoftwareKey == null)
          {
            syvazoSoftwareKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\SYVAZO Software");
          }

          Microsoft.Win32.RegistryKey riseVisualModelingKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\SYVAZO Software\RISEVisualModeling", false);
          if (riseVisualModelingKey == null)
          {
            riseVisualModelingKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\SYVAZO Software\RISEVisualModeling");
          }
        }
      }
      catch (Exception)
      {
      }
    }
  }
}
