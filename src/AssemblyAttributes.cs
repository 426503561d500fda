/*
 * Reads descriptive attributes from the assembly this class is compiled into, as
 * Assembly.GetExecutingAssembly returns it, which need not be the program that started. Each
 * property looks its attribute up again on every access. A missing attribute gives an empty
 * string, except for Title, which falls back to the assembly's file name, and Version, which is
 * read from the assembly name instead of an attribute.
 */
using System;
using System.IO;
using System.Reflection;

namespace  CaldaNor {  
  /// <summary> This class is dedicated to access the attributes of the source assembly </summary> 
  public static class AssemblyAttributes {
    /// <summary> The title of the source assembly </summary> 
    /// <value> Title of the source assembly </value> 
    public static string Title {
      get {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
        if (attributes.Length > 0) {
          AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute) attributes[0];
          // An attribute that is present but holds an empty title counts as no attribute, so both
          // cases reach the file-name fallback.
          if (titleAttribute.Title != "") {
            return titleAttribute.Title;
          }
        }
        return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
      }
    }

    /// <summary> The version of the source assembly </summary>
    /// <value> Version as string of the source assembly </value>
    public static string Version {
      get {
        // Version.ToString yields all four parts, for example 1.2.0.0.
        return Assembly.GetExecutingAssembly().GetName().Version.ToString();
      }
    }

    /// <summary> The description of the source assembly </summary>
    /// <value> Description as string of the source assembly </value>
    public static string Description { 
      get {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
        // Unlike Title, an attribute that is present but holds empty text is returned as it is.
        if (attributes.Length == 0) {
          return "";
        }
        return ((AssemblyDescriptionAttribute) attributes[0]).Description;
      }
    }

    /// <summary> The product of the source assembly </summary>
    /// <value> Product as string of the source assembly </value>
    public static string Product {
      get {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
        if (attributes.Length == 0) {
          return "";
        }
        return ((AssemblyProductAttribute) attributes[0]).Product;
      }
    }

    /// <summary> The copyright of the source assembly </summary>
    /// <value> Copyright as string of the source assembly </value>
    public static string Copyright {
      get {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
        if (attributes.Length == 0) {
          return "";
        }
        return ((AssemblyCopyrightAttribute) attributes[0]).Copyright;
      }
    }

    /// <summary> The company of the source assembly </summary>
    /// <value> Company as string of the source assembly </value>
    public static string Company {
      get {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
        if (attributes.Length == 0) {
          return "";
        }
        return ((AssemblyCompanyAttribute) attributes[0]).Company;
      }
    }
    
  }
}
