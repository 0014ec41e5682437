/*
 * ExportItem holds an export entry as an id, a display name and a selection flag. Only the flag
 * can change after construction, and ToString returns the name.
 */
namespace ObriRio.PreRaceClient
{
  public class ExportItem
  {
    #region Properties (2) 

    /// <summary>
    /// Checked reads and writes the same selected field that the constructor's third argument sets.
    /// </summary>
    public bool Checked
    {
      get { return selected; }
      set { selected = value; }
    }

    public string Id
    {
      get { return id; }
    }

    #endregion Properties 

    #region Constructors (1) 

    public ExportItem(string id, string name, bool selected)
    {
      this.id = id;
      this.name = name;
      this.selected = selected;
    }

    #endregion Constructors 

    #region Methods (1) 

    // Public Methods (1) 

    public override string ToString()
    {
      return name;
    }

    #endregion Methods 

    #region Fields (3) 

    private string id;
    private string name;
    private bool selected;

    #endregion Fields 
  }
}
