/*
 * Builds settings-file paths of the form special folder, then company, then product, then file
 * name. Instance members use the company and product given to the constructor, while the static
 * members always use the shared default company. The methods taking withCreateDirectory create the
 * folder only when it is missing. If creation is refused with UnauthorizedAccessException they
 * trace a warning and still return the path, so callers must cope with a folder that may not
 * exist.
 */
namespace CaldaNor
{
  using System;
  using System.Diagnostics;
  using System.IO;

  /// <summary>
  ///   Helper class for config (ini) file name generation.
  /// </summary>
  public class ConfigFileHelper
  {
    /// <summary>
    /// Takes the company from the static default, so these paths line up with those built by the
    /// static methods.
    /// </summary>
    public ConfigFileHelper(string settingsFileName, string productName)
    {
      appSettingsFileName = settingsFileName;
      product = productName;
      company = defaultCompany;
    }

    public ConfigFileHelper(string settingsFileName, string productName, string comp)
    {
      appSettingsFileName = settingsFileName;
      product = productName;
      company = comp;
    }

    /// <summary>
    ///   Gets the full path and file name of an ini file in the current user's
    ///   ApplicationData directory. Note that the file itself may not yet exist!
    /// </summary>
    /// <returns>The complete path and file name of the ini file.</returns>
    public string GetUserAppDataIniFileName(bool withCreateDirectory)
    {
      return GetUserAppDataIniFileName(appSettingsFileName, withCreateDirectory);
    }

    /// <summary>
    /// iniName picks a file other than the constructor's one, in the same per-user folder.
    /// </summary>
    public string GetUserAppDataIniFileName(string iniName, bool withCreateDirectory)
    {
      string dirName = GetSpecialFolderCompanyProductPath(System.Environment.SpecialFolder.ApplicationData);
      // Only UnauthorizedAccessException is caught here; any other exception from CreateDirectory
      // reaches the caller.
      if (withCreateDirectory && !Directory.Exists(dirName))
      {
        try
        {
          Directory.CreateDirectory(dirName);
        }
        catch (System.UnauthorizedAccessException e)
        {
          Trace.TraceWarning("Could not create ini file directory: " + dirName + " " + e.Message);
        }
      }

      string filename = Path.Combine(dirName, iniName);
      return filename;
    }

    /// <summary>
    /// Same steps as the per-user variant but under CommonApplicationData, which all users share,
    /// and always with the constructor's file name.
    /// </summary>
    public string GetCommonAppDataIniFileName(bool withCreateDirectory)
    {
      string dirName = GetSpecialFolderCompanyProductPath(System.Environment.SpecialFolder.CommonApplicationData);
      if (withCreateDirectory && !Directory.Exists(dirName))
      {
        try
        {
          Directory.CreateDirectory(dirName);
        }
        catch (System.UnauthorizedAccessException e)
        {
          Trace.TraceWarning("Could not create ini file directory: " + dirName + " " + e.Message);
        }
      }

      string filename = Path.Combine(dirName, appSettingsFileName);
      return filename;
    }

    /// <summary>
    /// Needs no instance and never creates the folder; the company is always the default one.
    /// </summary>
    public static string GetCommonAppDataIniFileName(string iniName, string productName)
    {
      string filename = Path.Combine(GetSpecialFolderCompanyProductPath(System.Environment.SpecialFolder.CommonApplicationData, productName), iniName);
      return filename;
    }

    public static string GetSpecialFolderCompanyPath(System.Environment.SpecialFolder sf)
    {
      return Path.Combine(System.Environment.GetFolderPath(sf), defaultCompany);
    }

    public static string GetCommonAppDataCompanyPath()
    {
      return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), defaultCompany);
    }

    public string GetCommonAppDataCompanyProductPath()
    {
      // Gives the same result as GetSpecialFolderCompanyProductPath with CommonApplicationData.
      return Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), company), product);
    }


    public string GetSpecialFolderCompanyProductPath(System.Environment.SpecialFolder sf)
    {
      // For example, a folder of C:\Data, company "Co" and product "App" give C:\Data\Co\App.
      return Path.Combine(Path.Combine(System.Environment.GetFolderPath(sf), company), product);
    }

    public static string GetSpecialFolderCompanyProductPath(System.Environment.SpecialFolder sf, string productName)
    {
      return Path.Combine(Path.Combine(System.Environment.GetFolderPath(sf), defaultCompany), productName);
    }

    private readonly string company;
    private readonly string appSettingsFileName;
    private readonly string product;

    /// <summary>
    /// Static and not readonly; the static methods and the two-argument constructor all read it.
    /// </summary>
    static private string defaultCompany = "Sample Vendor";
  }
}
