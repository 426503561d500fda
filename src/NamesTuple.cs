/*
 * Keeps a name paired with a file-name form of it; every Name assignment, the constructor's
 * included, recomputes Filename by replacing invalid file characters with underscores.
 */
namespace CaldaNor {
  public class NamesTuple {
    string name;
    public string Name {
      get { return name; }
      set {
        name = value;
        Filename = GetFilenameFromName();
      }
    }

    public string Filename { get; private set; }

    public NamesTuple(string name) {
      Name = name;
    }

    public override string ToString() {
      return name;
    }

    string GetFilenameFromName() {
      return CaldaNor.StringTools.ReplaceInvalidFileChars(name, '_');
    }
  }
}
